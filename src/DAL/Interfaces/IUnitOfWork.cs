/*
 * Exposes one repository per entity plus Commit. In UnitOfWork all repositories share one context,
 * so a single Commit call saves the changes staged through any of them.
 */
using DAL.Entities;

namespace DAL.Interfaces;

public interface IUnitOfWork
{
    IRepository<Expenses> ExpensesRepository { get; }
    IFlatRepository FlatRepository { get; }
    IRepository<Tenant> TenantRepository { get; }
    IRepository<Transaction> TransactionRepository { get; }
    IExportFilesRepository ExportFilesRepository { get; }
    IRepository<Landlord> LandlordRepository { get; }
    IRepository<RentalContract> RentalContractRepository { get; }
    IRepository<User> UserRepository { get; }
    void Commit();
}
