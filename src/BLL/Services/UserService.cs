/*
 * Loads users as DTOs and applies updates to existing users. The email is lowercased before the
 * update is mapped onto the stored entity. A new password is hashed only when one is supplied.
 */
using AutoMapper;
using BLL.DTO.Users;
using BLL.Interfaces;
using Common.Security;
using DAL.Entities;
using DAL.Interfaces;

namespace BLL.Services
{
    public class UserService : IUserService
    {
        private readonly IUnitOfWork _uow;
        private readonly IMapper _mapper;

        public UserService(IUnitOfWork uow, IMapper mapper)
        {
            _uow = uow;
            _mapper = mapper;
        }

        public async Task<UserDTO?> GetById(int id)
        {
            var user = await _uow.UserRepository.GetByID(id);

            var userDTO = _mapper.Map<User, UserDTO>(user);

            return userDTO;
        }

        public async Task Update(UserUpdateDTO item)
        {
            var oldItem = await _uow.UserRepository.GetByID(item.Id);

            // An unknown Id makes Update do nothing.
            if (oldItem != null)
            {
                item.Email = item.Email!.ToLowerInvariant();
                var updatedItem = _mapper.Map(item, oldItem);

                // A null Password keeps the existing hash.
                if (item.Password != null)
                {
                    // The new password is hashed with the user's existing salt, and no new salt is
                    // generated.
                    updatedItem.PasswordHash = PasswordHash.CreatePasswordHash(item.Password, oldItem.Salt!);
                }

                await _uow.UserRepository.Update(updatedItem);
                _uow.Commit();
            }
        }
    }
}
