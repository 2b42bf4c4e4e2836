/*
 * Answers whether a landlord may be blocked or deleted by querying the landlord and flat
 * repositories. Both checks return false for an unknown id. Deletion is also refused while any
 * flat references the landlord.
 */
using BLL.Interfaces.Validation;
using DAL.Entities;
using DAL.Interfaces;

namespace BLL.Services.Validation
{
    public class LandlordValidationService : ILandlordValidationService
    {
        private readonly IUnitOfWork _uow;

        public LandlordValidationService(IUnitOfWork uow)
        {
            _uow = uow;
        }

        public async Task<bool> CanBlockLandlord(int id)
        {
            var landlord = await _uow.LandlordRepository!.GetByID(id);
            if (landlord == null) return false;

            // Existence is the only condition for blocking.
            return true;
        }

        public async Task<bool> CanDeleteLandlord(int id)
        {
            var landlord = await _uow.LandlordRepository!.GetByID(id);
            if (landlord == null) return false;

            if (await HasFlats(id)) return false;

            return true;
        }

        private async Task<bool> HasFlats(int id)
        {
            // Loads every flat of the landlord and then tests for any, so one flat is enough to
            // block deletion.
            var hasFlats = (await _uow.FlatRepository!.GetByPredicate(x => x.LandlordId == id)).Any();

            return hasFlats;
        }
    }
}
