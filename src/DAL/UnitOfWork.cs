/*
 * Builds one repository per entity over a single context owned by the caller, so every repository
 * stages into the same change tracker. Commit then writes all staged changes in one SaveChanges
 * call and assigns generated keys. Repository writes reach the database only through Commit.
 */
using DAL.Entities;
using DAL.Interfaces;
using DAL.Repositories;

namespace DAL;

public class UnitOfWork : IUnitOfWork
{
    private readonly RentalContext _context;

    public UnitOfWork(RentalContext context)
    {
        _context = context;
        ExpensesRepository = new Repository<Expenses>(context);
        FlatRepository = new FlatRepository(context);
        TenantRepository = new Repository<Tenant>(context);
        TransactionRepository = new Repository<Transaction>(context);
        ExportFilesRepository = new ExportFilesRepository(context);
        LandlordRepository = new Repository<Landlord>(context);
        RentalContractRepository = new Repository<RentalContract>(context);
        UserRepository = new Repository<User>(context);
    }

    public IRepository<Expenses> ExpensesRepository { get; }
    public IFlatRepository FlatRepository { get; }
    public IRepository<Tenant> TenantRepository { get; }
    public IRepository<Transaction> TransactionRepository { get; }
    public IExportFilesRepository ExportFilesRepository { get; }
    public IRepository<Landlord> LandlordRepository { get; }
    public IRepository<RentalContract> RentalContractRepository { get; }
    public IRepository<User> UserRepository { get; }

    public void Commit()
    {
        // Saves synchronously; a failure throws and leaves the staged changes in the tracker.
        _context.SaveChanges();
    }
}
