/*
 * Maps tenants between repository entities and DTOs, and prepares credentials and email before
 * saving them. Each write goes through the unit of work's tenant repository and then calls Commit,
 * so the change is only persisted after that final call. Create and Update lowercase the email
 * before mapping, and Block changes only the status and refresh token of an existing tenant.
 */
using AutoMapper;
using BLL.DTO.Tenant;
using BLL.Interfaces;
using Common.Security;
using DAL.Entities;
using DAL.Interfaces;

namespace BLL.Services
{
    public class TenantService : ITenantService
    {
        private readonly IUnitOfWork _uow;
        private readonly IMapper _mapper;

        public TenantService(IUnitOfWork uow, IMapper mapper)
        {
            _uow = uow;
            _mapper = mapper;
        }

        public async Task<IEnumerable<TenantDTO>> GetAll()
        {
            var allTenants = await _uow.TenantRepository!.GetAll();

            var allTenantDTOs = _mapper.Map<IEnumerable<TenantDTO>>(allTenants);

            // Results are sorted by descending Id, so ids 3, 7 and 5 come back as 7, 5, 3.
            return allTenantDTOs!.OrderByDescending(x => x.Id);
        }

        public async Task<TenantDTO?> GetById(int? id)
        {
            // A null id never equals an int Id, so no tenant matches and a null tenant is handed
            // to the mapper.
            var tenant = (await _uow.TenantRepository!.GetByPredicate(x => x.Id == id)).FirstOrDefault();

            var tenantDTO = _mapper.Map<TenantDTO>(tenant);

            return tenantDTO;
        }

        public async Task Delete(int? id)
        {
            // Commit runs even when the predicate matches no tenant.
            await _uow.TenantRepository!.Delete(x => x.Id == id);

            _uow.Commit();
        }

        public async Task Create(TenantCreateDTO item)
        {
            // The salt must be generated first because the hash below is computed from it.
            item.Salt = PasswordHash.GenerateDynamicSalt();
            // On input PasswordHash holds the plain password, and it is overwritten here with its
            // salted hash before mapping.
            item.PasswordHash = PasswordHash.CreatePasswordHash(item.PasswordHash!, item.Salt!);
            item.Email = item.Email!.ToLowerInvariant();

            var newTenant = _mapper.Map<Tenant>(item);

            await _uow.TenantRepository!.Create(newTenant);

            _uow.Commit();
        }

        public async Task Update(TenantUpdateDTO item)
        {
            var oldItem = await _uow.TenantRepository!.GetByID(item.Id);

            // An unknown Id makes Update do nothing and report nothing.
            if (oldItem != null)
            {
                item.Email = item.Email!.ToLowerInvariant();
                // Maps the DTO onto the loaded entity, so the entity fetched by Id is the one
                // passed to Update.
                var updatedItem = _mapper.Map(item, oldItem);

                await _uow.TenantRepository.Update(updatedItem);
                _uow.Commit();
            }
        }

        public async Task Block(int id, bool blocked)
        {
            var oldItem = await _uow.TenantRepository!.GetByID(id);

            if (oldItem != null)
            {
                oldItem.Status = blocked ? Common.Enums.UserStatus.Banned : Common.Enums.UserStatus.Active ;
                // Besides the status, blocking or unblocking also overwrites the stored refresh
                // token with a fixed value.
                oldItem.RefreshToken = "1";

                await _uow.TenantRepository.Update(oldItem);
                _uow.Commit();
            }
        }
    }
}
