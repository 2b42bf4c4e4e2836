/*
 * User account row with email, password hash and salt.
 */
namespace DAL.Entities;

public class User
{
    public int Id { get; set; }
    public string? Email { get; set; }
    public string? PasswordHash { get; set; }
    public string? Salt { get; set; }
}
