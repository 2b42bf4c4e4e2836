/*
 * Generic access by key or predicate; in Repository, writes stay staged until the unit of work
 * commits.
 */
using System.Linq.Expressions;

namespace DAL.Interfaces;

public interface IRepository<T> where T : class
{
    Task<IEnumerable<T>> GetAll();
    Task<IEnumerable<T>> GetByPredicate(Expression<Func<T, bool>> predicate);
    Task<T?> GetByID(int id);
    Task Create(T item);
    Task Update(T item);
    Task Delete(int id);
    Task Delete(Expression<Func<T, bool>> predicate);
}
