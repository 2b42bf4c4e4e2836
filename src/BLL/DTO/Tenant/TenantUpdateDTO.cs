/*
 * Identifies a tenant by key and carries only a new email.
 */
namespace BLL.DTO.Tenant;

public class TenantUpdateDTO
{
    public int Id { get; set; }
    public string? Email { get; set; }
}
