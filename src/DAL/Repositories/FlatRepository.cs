/*
 * Adds two flat queries to the generic repository: full flats matching a predicate, with expenses,
 * contracts with their tenants and the landlord, and flats due a monthly charge.
 */
using System.Linq.Expressions;
using Common.Enums;
using DAL.Entities;
using DAL.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace DAL.Repositories;

public class FlatRepository : Repository<Flat>, IFlatRepository
{
    public FlatRepository(RentalContext context) : base(context)
    {
    }

    public async Task<IEnumerable<Flat>> GetFullModels(Expression<Func<Flat, bool>> predicate)
    {
        return await _set
            .Include(x => x.Expenses)
            .Include(x => x.RentalContracts).ThenInclude(x => x.Tenant)
            .Include(x => x.Landlord)
            .Where(predicate)
            .ToListAsync();
    }

    public async Task<IEnumerable<Flat>> GetFlatsForMonthlyPayment()
    {
        // Loads only actual expenses and keeps only flats with at least one active contract, so
        // the result holds just the rented flats and the amounts still to charge.
        return await _set
            .Include(x => x.Expenses.Where(e => e.Status == ExpensesStatus.Actual))
            .Where(x => x.RentalContracts.Any(c => c.Status == RentalContractStatus.Active))
            .ToListAsync();
    }
}
