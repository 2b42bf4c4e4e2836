/*
 * Tests FlatService lookups, updates and deletion, contract listings with their rent figures, and
 * the two payment sums over an in-memory expense list.
 */
using BLL.DTO.Expenses;
using BLL.DTO.Flats;
using Common.Enums;

namespace BLL.Tests;

public class FlatServiceTests : DbTest
{
    [Fact]
    public async Task Flats_AreKeptAndListedByLandlordTenantAndEmployee()
    {
        var (landlordId, flatId, tenantId) = await Seed();

        await Flats.Update(new FlatUpdateDTO { Id = flatId, InternalId = 202, LandlordId = landlordId });

        Assert.Equal(202, (await Flats.GetById(flatId)).InternalId);
        Assert.Equal(flatId, (await Flats.GetAllByTenantId(tenantId)).Single().Id);
        // Seed gives every contract EmployeeId 7, so 8 matches no flat.
        Assert.Equal(flatId, (await Flats.GetAllByEmployeeId(7)).Single().Id);
        Assert.Empty(await Flats.GetAllByEmployeeId(8));
        // Imports a payment row for the renumbered flat 202, so a transaction refers to it before
        // the deletion.
        await ExportFiles.Create("h1", "f.csv", Rows(), Rows(("202", "R1", 100)));

        NewRequest();
        await Flats.Delete(flatId);

        Assert.Null(await Flats.GetById(flatId));
        // The flat is deleted even though an imported transaction refers to it, which leaves no
        // flats.
        Assert.Empty(await Flats.GetAll());
    }

    [Fact]
    public async Task GetAllWithContract_GivesActiveContractAndRent()
    {
        var (landlordId, flatId, tenantId) = await Seed();
        await Flats.Create(new FlatCreateDTO { InternalId = 102, LandlordId = landlordId });
        await AddExpense(flatId, ExpensesType.Rent, 500);
        await AddExpense(flatId, ExpensesType.Water, 40);

        NewRequest();
        var all = (await Flats.GetAllWithContract()).ToList();
        var byLandlord = (await Flats.GetAllWithContractByLandlordId(landlordId)).ToList();

        // GetAllWithContract gives 540, the actual Rent 500 plus Water 40.
        Assert.Equal(540, all.Single(x => x.Flat.Id == flatId).Rent);
        Assert.Equal(tenantId, all.Single(x => x.Flat.Id == flatId).ActualContract!.TenantId);
        Assert.Null(all.Single(x => x.Flat.Id != flatId).ActualContract);
        // By landlord the figure is 500, so this listing counts only the Rent expense, and 0 for
        // the flat that has none.
        Assert.Equal(500, byLandlord.Single(x => x.Flat.Id == flatId).Rent);
        Assert.Equal(0, byLandlord.Single(x => x.Flat.Id != flatId).Rent);
    }

    [Fact]
    public void MonthlyPayment_SumsActualExpensesAndOldPaymentPutsBackTheOldSum()
    {
        var expenses = new List<ExpensesDTO>
        {
            new() { Type = ExpensesType.Rent, Status = ExpensesStatus.Actual, Value = 500 },
            new() { Type = ExpensesType.Water, Status = ExpensesStatus.Actual, Value = 40 },
            new() { Type = ExpensesType.Heat, Status = ExpensesStatus.Closed, Value = 60 },
            new() { Type = ExpensesType.Other, Status = ExpensesStatus.Actual, Value = 5 },
        };

        // 545 = 500 + 40 + 5; the closed Heat 60 is left out.
        Assert.Equal(545, Flats.GetMonthlyPayment(expenses));
        // Swapping the actual Rent 500 for the old 450 gives 545 - 500 + 450 = 495.
        Assert.Equal(495, Flats.GetOldMonthlyPayment(expenses, ExpensesType.Rent, 450));
        // Likewise Other 5 is replaced by 3, giving 545 - 5 + 3 = 543.
        Assert.Equal(543, Flats.GetOldMonthlyPayment(expenses, ExpensesType.Other, 3));
    }
}
