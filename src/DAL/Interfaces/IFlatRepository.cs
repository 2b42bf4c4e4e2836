/*
 * Adds flat queries with related data and a selection for the monthly charge.
 */
using System.Linq.Expressions;
using DAL.Entities;

namespace DAL.Interfaces;

public interface IFlatRepository : IRepository<Flat>
{
    Task<IEnumerable<Flat>> GetFullModels(Expression<Func<Flat, bool>> predicate);
    Task<IEnumerable<Flat>> GetFlatsForMonthlyPayment();
}
