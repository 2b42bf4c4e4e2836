/*
 * Input for creating a flat: its internal number and its landlord's key.
 */
namespace BLL.DTO.Flats;

public class FlatCreateDTO
{
    public int InternalId { get; set; }
    public int LandlordId { get; set; }
}
