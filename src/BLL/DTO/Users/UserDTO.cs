/*
 * User read model exposing email, password hash and salt.
 */
namespace BLL.DTO.Users;

public class UserDTO
{
    public int Id { get; set; }
    public string? Email { get; set; }
    public string? PasswordHash { get; set; }
    public string? Salt { get; set; }
}
