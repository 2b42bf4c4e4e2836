/*
 * Yes-or-no checks on whether a landlord may be blocked or deleted.
 */
namespace BLL.Interfaces.Validation;

public interface ILandlordValidationService
{
    Task<bool> CanBlockLandlord(int id);
    Task<bool> CanDeleteLandlord(int id);
}
