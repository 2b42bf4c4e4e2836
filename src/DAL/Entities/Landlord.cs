/*
 * Landlord row holding only a generated key and a balance.
 */
namespace DAL.Entities;

public class Landlord
{
    public int Id { get; set; }
    public decimal Balance { get; set; }
}
