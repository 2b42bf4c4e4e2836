/*
 * Tests ExpensesService on a seeded flat with an active contract: which expenses count toward the
 * tenant's payment, how invoices compare old and new totals, and which flats the monthly charge
 * debits.
 */
using BLL.DTO.Expenses;
using Common.Enums;

namespace BLL.Tests;

public class ExpensesServiceTests : DbTest
{
    [Fact]
    public async Task Create_NotifiesTenantOfCurrentExpensesWithoutWater()
    {
        var (_, flatId, _) = await Seed();
        var rent = await AddExpense(flatId, ExpensesType.Rent, 500);
        await AddExpense(flatId, ExpensesType.Heat, 70, ExpensesStatus.Closed);
        var water = await AddExpense(flatId, ExpensesType.Water, 40);
        var notify = await AddExpense(flatId, ExpensesType.Heat, 60);

        // 560 is Rent 500 plus Heat 60; the closed Heat 70 and the Water 40 both stay out of the
        // notice value.
        Assert.Equal(560, notify.Value);
        Assert.Equal("tenant101@mail.com", notify.Tenant!.Email);
        Assert.Equal(ExpensesType.Water, (await Expenses.GetById(water.expensesId)).Type);
        // GetAllByFlatId lists the newest first, so the last expense created leads.
        Assert.Equal(notify.expensesId, (await Expenses.GetAllByFlatId(flatId)).First().Id);

        await Expenses.Delete(rent.expensesId);

        // Four were added, so deleting one leaves three, the closed one included.
        Assert.Equal(3, (await Expenses.GetAll()).Count());
        Assert.Null(await Expenses.GetById(rent.expensesId));
    }

    [Fact]
    public async Task Update_GivesInvoiceWithOldAndNewPayment()
    {
        var (_, flatId, _) = await Seed();
        var rent = await AddExpense(flatId, ExpensesType.Rent, 500);
        await AddExpense(flatId, ExpensesType.Water, 40);
        await AddExpense(flatId, ExpensesType.Internet, 10);

        // Update returns the value the expense held before, here 500.
        var oldSum = await Expenses.Update(new ExpensesUpdateDTO { Id = rent.expensesId, Type = ExpensesType.Rent, Value = 600 });
        var invoice = await Expenses.GetTenantMonthlyPayment(rent.expensesId, oldSum!.Value);

        Assert.Equal(500, oldSum);
        Assert.Equal(540, invoice.OldPayment);
        // The old payment of 540 is Rent 500 plus Water 40 and the new one is 640 with Rent 600;
        // Internet 10 is in neither, and the invoice lists two expenses.
        Assert.Equal(640, invoice.NewPayment);
        Assert.Equal("tenant101@mail.com", invoice.EmailTenant);
        Assert.Equal(2, invoice.Expenses.Count);
    }

    [Fact]
    public async Task GetTenantByExpensesId_FindsTenantOfActiveContract()
    {
        var (_, flatId, tenantId) = await Seed();
        var rent = await AddExpense(flatId, ExpensesType.Rent, 500);

        // The second flat's contract is Closed, so its expense has no tenant.
        var (_, emptyFlatId, _) = await Seed(102, RentalContractStatus.Closed);
        var unlet = await AddExpense(emptyFlatId, ExpensesType.Rent, 300);

        Assert.Equal(tenantId, (await Expenses.GetTenantByExpensesId(rent.expensesId)).Id);
        Assert.Null(await Expenses.GetTenantByExpensesId(unlet.expensesId));
        Assert.Null(await Expenses.GetTenantByExpensesId(999));
    }

    [Fact]
    public async Task GenerateNewTenantInvoices_RenewsFromLatestValues()
    {
        var (_, flatId, _) = await Seed();
        // Two rent rows a day apart; renewal must take the later one, 550 on R2.
        await Expenses.Create(new ExpensesCreateDTO(ExpensesType.Rent, ExpensesStatus.Actual, DateTime.UtcNow.AddDays(-1), 500, "R1", flatId));
        await Expenses.Create(new ExpensesCreateDTO(ExpensesType.Rent, ExpensesStatus.Actual, DateTime.UtcNow, 550, "R2", flatId));
        await AddExpense(flatId, ExpensesType.GAS, 30);

        await Expenses.GenerateNewTenantInvoices(flatId);

        // Take(4) reads the four newest rows, which are the ones the renewal just added.
        var added = (await Expenses.GetAllByFlatId(flatId)).Take(4).Select(x => (x.Type, x.Value, x.AccountNumber));
        // Types with no earlier row, UTILITIES and ADMINISTRATIONS, come with value 0 and the
        // account numbers shown.
        Assert.Equal(new (ExpensesType, decimal?, string?)[]
        {
            (ExpensesType.GAS, 30, "UA1"), (ExpensesType.UTILITIES, 0, "000"),
            (ExpensesType.ADMINISTRATIONS, 0, "0000"), (ExpensesType.Rent, 550, "R2"),
        }, added);
    }

    [Fact]
    public async Task MonthlyCharge_TakesActualExpensesOffRentedFlatsOnly()
    {
        var (_, rentedId, _) = await Seed();
        var (_, closedId, _) = await Seed(102, RentalContractStatus.Closed);
        await AddExpense(rentedId, ExpensesType.Rent, 500);
        await AddExpense(rentedId, ExpensesType.Water, 40);
        await AddExpense(rentedId, ExpensesType.Heat, 60, ExpensesStatus.Closed);
        await AddExpense(closedId, ExpensesType.Rent, 300);

        // A fresh context makes the charge read the flats from the database rather than the
        // entities tracked while seeding.
        NewRequest();
        await Expenses.MonthlyCharge();

        NewRequest();
        // The rented flat's balance drops by its actual expenses, 500 + 40 = 540; the closed Heat
        // 60 is skipped.
        Assert.Equal(-540, (await Flats.GetById(rentedId)).Balance);
        // The flat with only a Closed contract is not charged, despite its actual Rent of 300.
        Assert.Equal(0, (await Flats.GetById(closedId)).Balance);
    }
}
