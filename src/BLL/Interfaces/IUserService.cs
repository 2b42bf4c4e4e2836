/*
 * Reads a user by key and applies an update.
 */
using BLL.DTO.Users;

namespace BLL.Interfaces;

public interface IUserService
{
    Task<UserDTO?> GetById(int id);
    Task Update(UserUpdateDTO item);
}
