/*
 * Account state stored on a tenant: active or banned.
 */
namespace Common.Enums;

public enum UserStatus
{
    Active,
    Banned
}
