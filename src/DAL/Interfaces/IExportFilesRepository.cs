/*
 * Adds a filtered query that returns files with their transactions loaded.
 */
using System.Linq.Expressions;
using DAL.Entities;

namespace DAL.Interfaces;

public interface IExportFilesRepository : IRepository<ExportFiles>
{
    Task<IEnumerable<ExportFiles>> GetFullModels(Expression<Func<ExportFiles, bool>> predicate);
}
