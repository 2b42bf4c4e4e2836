/*
 * Contract read model mapped from the entity, carrying status plus flat, tenant and employee keys.
 */
using Common.Enums;

namespace BLL.DTO.RentalContract;

public class RentalContractDTO
{
    public int Id { get; set; }
    public RentalContractStatus Status { get; set; }
    public int FlatId { get; set; }
    public int TenantId { get; set; }
    public int EmployeeId { get; set; }
}
