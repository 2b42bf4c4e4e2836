/*
 * Input for a new tenant; Program sets Email and PasswordHash but no Salt.
 */
namespace BLL.DTO.Tenant;

public class TenantCreateDTO
{
    public string? Email { get; set; }
    public string? PasswordHash { get; set; }
    public string? Salt { get; set; }
}
