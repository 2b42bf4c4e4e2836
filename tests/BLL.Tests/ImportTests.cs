/*
 * Tests ExportFilesService.Create, which takes a hash, a file name and two row lists: rows in the
 * first list credit the flat's landlord, rows in the second credit the flat, unknown flat numbers
 * become error transactions and repeated rows are skipped. It then tests settling and deleting
 * transactions.
 */
using BLL.DTO.Transactions;
using BLL.Services.Validation;
using Common.Enums;

namespace BLL.Tests;

public class ImportTests : DbTest
{
    [Fact]
    public async Task Import_CreditsFlatAndTellsWhetherFileIsIn()
    {
        var (_, flatId, _) = await Seed();
        var validation = new ValidationExportFilesService(Uow);
        Assert.False(await validation.CanSync("h1"));

        await ExportFiles.Create("h1", "f.csv", Rows(), Rows(("101", "R1", 100)));

        Assert.True(await validation.CanSync("h1"));
        // The second-list row for flat number 101 raises that flat's balance by its amount of 100.
        Assert.Equal(100, (await Flats.GetById(flatId)).Balance);
        var transaction = (await Transactions.GetAllByFlatId(flatId)).Single();
        // The transaction records the flat number, is Paid, and takes the row's number as its
        // description.
        Assert.Equal((101, TransactionStatus.Paid, "R1"), (transaction.InternalFlatId, transaction.Status, transaction.Description));
    }

    [Fact]
    public async Task Import_KeepsUnknownFlatsAsErrorsSkipsRepeatsAndCreditsLandlordForTransactions()
    {
        var (landlordId, flatId, _) = await Seed();

        // The first-list row for flat 101 credits the landlord; the second-list row for the
        // unknown flat 999 is kept as an error.
        var first = await ExportFiles.Create("h1", "f.csv", Rows(("101", "L1", 200)), Rows(("999", "R9", 50)));
        // The same rows under a new hash count as already imported, so no row succeeds and no
        // transaction is made.
        var second = await ExportFiles.Create("h2", "g.csv", Rows(("101", "L1", 200)), Rows(("999", "R9", 50)));
        var nextMonth = new List<(string, string, decimal, string, string, DateTime)> { ("101", "L1", 200, "rent", "0", new DateTime(2027, 1, 1)) };
        // The same licence row with a date a month later is new and credits the landlord again.
        await ExportFiles.Create("h3", "h.csv", nextMonth, Rows());

        NewRequest();
        var file = await ExportFiles.GetById(first);
        // The first file read 2 rows and matched 1.
        Assert.Equal((2, 1), (file.CountAll, file.CountSuccessful));
        Assert.Equal(0, (await ExportFiles.GetById(second)).CountSuccessful);
        // The landlord got 200 from the first file and 200 from the next-month file, 400 in all;
        // the flat got nothing.
        Assert.Equal(400, (await Uow.LandlordRepository.GetByID(landlordId))!.Balance);
        Assert.Equal(0, (await Flats.GetById(flatId)).Balance);
        var all = (await Transactions.GetAll()).ToList();
        // Three transactions: two from the first file and one from the third, of which the error
        // one has no FlatId.
        Assert.Equal(3, all.Count);
        Assert.Null(all.Single(x => x.Status == TransactionStatus.Error).FlatId);
    }

    [Fact]
    public async Task ExportFiles_AreListedWithTransactionsAndDeletedWithThem()
    {
        await Seed();
        var id = await ExportFiles.Create("h1", "f.csv", Rows(), Rows(("101", "R1", 100), ("101", "R2", 50)));

        Assert.Equal("f.csv", (await ExportFiles.GetAll()).Single().FileName);
        Assert.Equal(2, (await ExportFiles.GetById(id)).CountSuccessful);
        Assert.Equal(2, (await ExportFiles.GetFullModel(id!.Value)).Transactions.Count);

        await ExportFiles.Delete(id);

        Assert.Empty(await ExportFiles.GetAll());
        // Deleting the file removes its transactions with it.
        Assert.Empty(await Transactions.GetAll());
    }

    [Fact]
    public async Task Transactions_AreListedSettledAgainstFlatAndDeleted()
    {
        var (_, flatId, _) = await Seed();
        var fileId = await ExportFiles.Create("h1", "f.csv", Rows(), Rows(("999", "R9", 50)));
        var id = (await Transactions.GetAll()).Single().Id;
        // An extra error transaction on the same file, used to show that deleting another
        // transaction leaves it in place.
        var created = await Transactions.Create(new TransactionCreateDTO(null, 5, TransactionStatus.Error, null, fileId!.Value, "new", "h", DateTime.UtcNow));

        await Transactions.Update(new TransactionUpdateDTO { Id = id, FlatId = flatId, Status = TransactionStatus.Paid, Description = "fixed", Sum = 50, IsFlatBalance = true });

        var transaction = (await Transactions.GetAllByFlatId(flatId)).Single();
        Assert.Equal((id, 101, "fixed"), (transaction.Id, transaction.InternalFlatId, transaction.Description));
        // A Paid settlement with IsFlatBalance lowers the flat balance by Sum, 0 - 50 = -50.
        Assert.Equal(-50, (await Flats.GetById(flatId)).Balance);

        await Transactions.Delete(id);

        NewRequest();
        Assert.Null(await Transactions.GetById(id));
        Assert.Equal("new", (await Transactions.GetById(created))!.Description);
    }

    [Fact]
    public async Task SettleTransaction_ComesOffLandlordUnlessFlatBalanceAndOnlyWhenPaid()
    {
        var (landlordId, flatId, _) = await Seed();
        await ExportFiles.Create("h1", "f.csv", Rows(), Rows(("999", "R9", 50)));
        var id = (await Transactions.GetAll()).Single().Id;

        // Paid without IsFlatBalance takes the Sum of 30 off the landlord instead.
        await Transactions.Update(new TransactionUpdateDTO { Id = id, FlatId = flatId, Status = TransactionStatus.Paid, Sum = 30 });
        // Repeating Paid with only the description changed charges nothing more, so the landlord
        // stays at -30.
        await Transactions.Update(new TransactionUpdateDTO { Id = id, FlatId = flatId, Status = TransactionStatus.Paid, Description = "edited", Sum = 30 });
        // Status Error with IsFlatBalance charges neither account, though Sum is stored as 20.
        await Transactions.Update(new TransactionUpdateDTO { Id = id, FlatId = flatId, Status = TransactionStatus.Error, Sum = 20, IsFlatBalance = true });

        NewRequest();
        Assert.Equal(-30, (await Uow.LandlordRepository.GetByID(landlordId))!.Balance);
        Assert.Equal(0, (await Flats.GetById(flatId)).Balance);
        Assert.Equal(20, (await Transactions.GetById(id))!.Sum);
    }
}
