/*
 * Has no named members, so the tests pass default for it.
 */
namespace Common.Enums;

public enum AgreementType
{
}
