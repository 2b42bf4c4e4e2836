/*
 * Update input carrying key, email and a plain password string rather than a hash.
 */
namespace BLL.DTO.Users;

public class UserUpdateDTO
{
    public int Id { get; set; }
    public string? Email { get; set; }
    public string? Password { get; set; }
}
