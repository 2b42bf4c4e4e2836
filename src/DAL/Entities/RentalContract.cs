/*
 * Ties one flat to one tenant with a status; the virtual navigations let lazy-loading proxies load
 * them on access.
 */
using Common.Enums;

namespace DAL.Entities;

public class RentalContract
{
    public int Id { get; set; }
    public RentalContractStatus Status { get; set; }
    public int FlatId { get; set; }
    public virtual Flat Flat { get; set; } = null!;
    public int TenantId { get; set; }
    public virtual Tenant Tenant { get; set; } = null!;
    public int EmployeeId { get; set; }
}
