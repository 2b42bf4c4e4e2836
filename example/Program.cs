// The example: builds the real data layer, mapper and services on a SQLite file and runs one month.
using AutoMapper;
using BLL;
using BLL.DTO.Expenses;
using BLL.DTO.Flats;
using BLL.DTO.Tenant;
using BLL.Services;
using Common.Enums;
using DAL;
using DAL.Entities;
using Microsoft.EntityFrameworkCore;

// Recreates a SQLite database, wires one context into a unit of work, an AutoMapper mapper and the
// services, and seeds a landlord, flat, tenant and active contract. It then records two expenses,
// imports one payment row and runs the monthly charge. Every service shares the same unit of work
// and context, so its Commit saves their staged changes together. The file path comes from the
// first argument, or rental.db when there is none.
var path = args.Length > 0 ? args[0] : "rental.db";
var options = new DbContextOptionsBuilder<RentalContext>().UseSqlite($"Data Source={path}").Options;
using var context = new RentalContext(options);
// Dropping and recreating the file gives an empty schema on each run, and the Single calls below
// rely on that.
context.Database.EnsureDeleted();
context.Database.EnsureCreated();

var uow = new UnitOfWork(context);
var mapper = new MapperConfiguration(cfg => cfg.AddProfile<MappingProfile>()).CreateMapper();
var flatService = new FlatService(uow, mapper);
var tenantService = new TenantService(uow, mapper);
var expensesService = new ExpensesService(uow, mapper, flatService);
var exportFilesService = new ExportFilesService(uow, mapper, new TransactionService(uow, mapper));

var landlord = new Landlord();
await uow.LandlordRepository.Create(landlord);
// Saving here gives the landlord its generated Id before the flat refers to it.
uow.Commit();

await flatService.Create(new FlatCreateDTO { InternalId = 101, LandlordId = landlord.Id });
var flat = (await flatService.GetAllByLandlordId(landlord.Id)).Single();

await tenantService.Create(new TenantCreateDTO { Email = "Tenant@Example.com", PasswordHash = "secret" });
var tenant = (await tenantService.GetAll()).Single();

await uow.RentalContractRepository.Create(new RentalContract { FlatId = flat.Id, TenantId = tenant.Id, Status = RentalContractStatus.Active });
uow.Commit();

foreach (var (type, value) in new[] { (ExpensesType.Rent, 500m), (ExpensesType.Water, 40m) })
{
    var notify = await expensesService.Create(new ExpensesCreateDTO(type, ExpensesStatus.Actual, DateTime.UtcNow, value, "UA001", flat.Id));
    Console.WriteLine($"{type} {value} recorded: notify {notify.Tenant?.Email} of {notify.Value} (water left out)");
}

// Tuple order follows the payment-row parameter: account number 101, receipt R-1, amount 700,
// comment, error flag 0 and time.
var payments = new List<(string, string, decimal, string, string, DateTime)> { ("101", "R-1", 700m, "rent", "0", DateTime.UtcNow) };
await exportFilesService.Create("file-1", "payments.csv", new List<(string, string, decimal, string, string, DateTime)>(), payments);
Console.WriteLine("Imported a payment of 700 for flat 101");

await expensesService.MonthlyCharge();

var rent = (await flatService.GetAllWithContract()).Single(x => x.Flat.Id == flat.Id).Rent;
var balance = (await flatService.GetById(flat.Id)).Balance;
Console.WriteLine($"Flat {flat.InternalId}: monthly rent {rent}, balance after the month's charge {balance}");
