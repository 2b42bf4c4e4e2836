namespace Common.Enums;

public enum RentalContractStatus
{
    Active,
    Closed,
    STATUS_ACTIVE = Active
}
