/*
 * Stored flat: InternalId is the number that payment file rows refer to, and Balance is lowered by
 * monthly charges and raised by payments; it belongs to one landlord and holds expenses and rental
 * contracts.
 */
namespace DAL.Entities;

public class Flat
{
    public int Id { get; set; }
    public int InternalId { get; set; }
    public decimal Balance { get; set; }
    public int LandlordId { get; set; }
    public virtual Landlord Landlord { get; set; } = null!;
    public virtual IList<Expenses> Expenses { get; set; } = new List<Expenses>();
    public virtual IList<RentalContract> RentalContracts { get; set; } = new List<RentalContract>();
}
