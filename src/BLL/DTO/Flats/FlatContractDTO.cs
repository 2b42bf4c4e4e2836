/*
 * Pairs a flat with a rent figure and its actual contract, null when it has none.
 */
using BLL.DTO.RentalContract;

namespace BLL.DTO.Flats;

public class FlatContractDTO
{
    public FlatDTO Flat { get; set; } = null!;
    public decimal Rent { get; set; }
    public RentalContractDTO? ActualContract { get; set; }
}
