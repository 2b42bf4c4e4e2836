/*
 * Checks a file hash; the tests expect true only after a file with it is imported.
 */
namespace BLL.Interfaces.Validation;

public interface IValidationExportFilesService
{
    Task<bool> CanSync(string hash);
}
