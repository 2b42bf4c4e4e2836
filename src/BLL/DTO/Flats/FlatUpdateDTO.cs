/*
 * Carries the flat number and landlord to set on the flat with this Id.
 */
namespace BLL.DTO.Flats;

public class FlatUpdateDTO
{
    public int Id { get; set; }
    public int InternalId { get; set; }
    public int LandlordId { get; set; }
}
