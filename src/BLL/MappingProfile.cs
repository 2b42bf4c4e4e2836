/*
 * Registers the AutoMapper maps between entities and DTOs; Program builds its mapper from this
 * profile alone. Read maps run from entity to DTO, while create and update DTOs map only toward
 * entities. Mapping a type pair that is not registered here throws at runtime.
 */
using AutoMapper;
using BLL.DTO.Expenses;
using BLL.DTO.ExportFiles;
using BLL.DTO.Flats;
using BLL.DTO.RentalContract;
using BLL.DTO.Tenant;
using BLL.DTO.Transactions;
using BLL.DTO.Users;
using DAL.Entities;

namespace BLL;

public class MappingProfile : Profile
{
    public MappingProfile()
    {
        // ReverseMap also lets an ExpensesDTO be turned back into an entity.
        CreateMap<Expenses, ExpensesDTO>().ReverseMap();
        CreateMap<ExpensesCreateDTO, Expenses>();
        CreateMap<ExpensesUpdateDTO, Expenses>();

        CreateMap<Flat, FlatDTO>();
        CreateMap<FlatCreateDTO, Flat>();
        CreateMap<FlatUpdateDTO, Flat>();

        CreateMap<DAL.Entities.RentalContract, RentalContractDTO>();

        CreateMap<Tenant, TenantDTO>();
        CreateMap<TenantCreateDTO, Tenant>();
        CreateMap<TenantUpdateDTO, Tenant>();

        CreateMap<Transaction, TransactionDTO>();
        CreateMap<TransactionCreateDTO, Transaction>();

        CreateMap<ExportFiles, ExportFilesDTO>();
        CreateMap<ExportFiles, ExportFilesFullDTO>();
        CreateMap<ExportFilesCreateDTO, ExportFiles>();

        CreateMap<User, UserDTO>();
        CreateMap<UserUpdateDTO, User>();
    }
}
