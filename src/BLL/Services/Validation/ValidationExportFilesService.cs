/*
 * Looks for an already stored export file whose hash equals the given one.
 */
using BLL.Interfaces.Validation;
using DAL.Interfaces;

namespace BLL.Services.Validation
{
    public class ValidationExportFilesService : IValidationExportFilesService
    {
        private readonly IUnitOfWork _uow;

        public ValidationExportFilesService(IUnitOfWork uow)
        {
            _uow = uow;
        }

        public async Task<bool> CanSync(string hash)
        {
            // Returns true when at least one stored file has exactly this hash, and false when
            // none does.
            var hasSameFile = (await _uow.ExportFilesRepository!.GetByPredicate(x => x.Hash == hash)).Any();

            return hasSameFile;
        }
    }
}
