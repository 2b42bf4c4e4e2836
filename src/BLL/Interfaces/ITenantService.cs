/*
 * Declares tenant account operations; GetById may return null, and Block switches an account
 * between banned and active.
 */
using BLL.DTO.Tenant;

namespace BLL.Interfaces;

public interface ITenantService
{
    Task<IEnumerable<TenantDTO>> GetAll();
    Task<TenantDTO?> GetById(int? id);
    Task Delete(int? id);
    Task Create(TenantCreateDTO item);
    Task Update(TenantUpdateDTO item);
    Task Block(int id, bool blocked);
}
