/*
 * Tenant account row: email, password hash and salt, a refresh token and a status.
 */
using Common.Enums;

namespace DAL.Entities;

public class Tenant
{
    public int Id { get; set; }
    public string? Email { get; set; }
    public string? PasswordHash { get; set; }
    public string? Salt { get; set; }
    public string? RefreshToken { get; set; }
    public UserStatus Status { get; set; }
}
