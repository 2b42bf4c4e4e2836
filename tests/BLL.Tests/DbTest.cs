/*
 * Runs each test on its own in-memory SQLite database: the connection opened in the constructor
 * keeps the database alive until Dispose, and NewRequest points every service field at a new
 * context on it. Seed and AddExpense create their data through the services under test.
 */
using AutoMapper;
using BLL.DTO.Expenses;
using BLL.DTO.Flats;
using BLL.DTO.Tenant;
using BLL.Services;
using Common.Enums;
using DAL;
using DAL.Entities;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;

namespace BLL.Tests;

// Builds the services as the example does, on an in-memory SQLite database of the test's own.
public abstract class DbTest : IDisposable
{
    /// <summary>
    /// An in-memory SQLite database exists only while its connection is open, so every context
    /// shares this one.
    /// </summary>
    private readonly SqliteConnection _connection = new("Data Source=:memory:");
    private readonly IMapper _mapper = new MapperConfiguration(cfg => cfg.AddProfile<MappingProfile>()).CreateMapper();
    /// <summary>
    /// Every NewRequest call reassigns these fields, so tests read them again afterwards.
    /// </summary>
    protected UnitOfWork Uow = null!;
    protected FlatService Flats = null!;
    protected ExpensesService Expenses = null!;
    protected TenantService Tenants = null!;
    protected TransactionService Transactions = null!;
    protected ExportFilesService ExportFiles = null!;
    protected UserService Users = null!;

    protected DbTest()
    {
        // Opened before any context uses it, so the schema EnsureCreated builds stays in the same
        // database.
        _connection.Open();
        NewRequest().Database.EnsureCreated();
    }

    // A new context on the same database, as the callers' next request gets.
    protected RentalContext NewRequest()
    {
        var context = new RentalContext(new DbContextOptionsBuilder<RentalContext>().UseSqlite(_connection).Options);
        // Every service built below shares this unit of work, so a single Commit covers work from
        // any of them.
        Uow = new UnitOfWork(context);
        Flats = new FlatService(Uow, _mapper);
        // ExpensesService takes the FlatService, so Flats must be built first.
        Expenses = new ExpensesService(Uow, _mapper, Flats);
        Tenants = new TenantService(Uow, _mapper);
        Transactions = new TransactionService(Uow, _mapper);
        ExportFiles = new ExportFilesService(Uow, _mapper, Transactions);
        Users = new UserService(Uow, _mapper);
        return context;
    }

    // A landlord, a flat with the given number, a tenant and a contract between them.
    protected async Task<(int LandlordId, int FlatId, int TenantId)> Seed(int internalId = 101, RentalContractStatus status = RentalContractStatus.Active)
    {
        var landlord = new Landlord();
        await Uow.LandlordRepository.Create(landlord);
        // Committed first, so the landlord has a generated Id for the flat.
        Uow.Commit();
        await Flats.Create(new FlatCreateDTO { InternalId = internalId, LandlordId = landlord.Id });
        var flatId = (await Flats.GetAllByLandlordId(landlord.Id)).Single().Id;
        await Tenants.Create(new TenantCreateDTO { Email = $"Tenant{internalId}@Mail.com", PasswordHash = "secret" });
        // Takes the first tenant GetAll lists, which need not be the new one when Seed runs twice.
        var tenantId = (await Tenants.GetAll()).First().Id;
        // FlatServiceTests finds flats by this EmployeeId of 7.
        await Uow.RentalContractRepository.Create(new RentalContract { FlatId = flatId, TenantId = tenantId, Status = status, EmployeeId = 7 });
        Uow.Commit();
        return (landlord.Id, flatId, tenantId);
    }

    protected Task<ExpensesNotifyDTO> AddExpense(int flatId, ExpensesType type, decimal value, ExpensesStatus status = ExpensesStatus.Actual)
    {
        return Expenses.Create(new ExpensesCreateDTO(type, status, DateTime.UtcNow, value, "UA1", flatId));
    }

    // Rows of a bank payment file: flat number, receipt or licence number, amount.
    protected static List<(string, string, decimal, string, string, DateTime)> Rows(params (string Flat, string Number, decimal Amount)[] rows)
    {
        // Adds a fixed "rent" text, a "0" field and one fixed date to each row, so rows from
        // separate calls fall in the same month.
        return rows.Select(x => (x.Flat, x.Number, x.Amount, "rent", "0", new DateTime(2026, 12, 1))).ToList();
    }

    /// <summary>
    /// Closing the connection discards the database.
    /// </summary>
    public void Dispose() => _connection.Dispose();
}
