/*
 * Flat read model; Program prints its Balance, and Expenses starts as an empty list.
 */
using BLL.DTO.Expenses;

namespace BLL.DTO.Flats;

public class FlatDTO
{
    public int Id { get; set; }
    public int InternalId { get; set; }
    public decimal Balance { get; set; }
    public int LandlordId { get; set; }
    public IList<ExpensesDTO> Expenses { get; set; } = new List<ExpensesDTO>();
}
