/*
 * Extends the generic repository with one query that loads import files together with their
 * transactions.
 */
using System.Linq.Expressions;
using DAL.Entities;
using DAL.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace DAL.Repositories;

public class ExportFilesRepository : Repository<ExportFiles>, IExportFilesRepository
{
    public ExportFilesRepository(RentalContext context) : base(context)
    {
    }

    public async Task<IEnumerable<ExportFiles>> GetFullModels(Expression<Func<ExportFiles, bool>> predicate)
    {
        // Include fetches the transactions in the same query, filtered by the predicate.
        return await _set.Include(x => x.Transactions).Where(predicate).ToListAsync();
    }
}
