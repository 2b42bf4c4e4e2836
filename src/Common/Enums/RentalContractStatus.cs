/*
 * Only flats with an Active contract are charged monthly and have a current tenant.
 */
namespace Common.Enums;

public enum RentalContractStatus
{
    Active,
    Closed
}
