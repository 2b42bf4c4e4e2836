/*
 * Generic repository over one entity set of the shared context; reads query the database, while
 * writes only change tracked state for SaveChanges.
 */
using System.Linq.Expressions;
using DAL.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace DAL.Repositories;

public class Repository<T> : IRepository<T> where T : class
{
    protected readonly RentalContext _context;
    protected readonly DbSet<T> _set;

    public Repository(RentalContext context)
    {
        _context = context;
        _set = context.Set<T>();
    }

    public async Task<IEnumerable<T>> GetAll()
    {
        return await _set.ToListAsync();
    }

    public async Task<IEnumerable<T>> GetByPredicate(Expression<Func<T, bool>> predicate)
    {
        return await _set.Where(predicate).ToListAsync();
    }

    public async Task<T?> GetByID(int id)
    {
        // FindAsync returns an already tracked entity without a query, or null when the key is
        // absent.
        return await _set.FindAsync(id);
    }

    public async Task Create(T item)
    {
        await _set.AddAsync(item);
    }

    public Task Update(T item)
    {
        // Marks every property modified and attaches the entity if it is untracked, so the whole
        // row is written on commit.
        _context.Entry(item).State = EntityState.Modified;
        return Task.CompletedTask;
    }

    public async Task Delete(int id)
    {
        var item = await _set.FindAsync(id);
        // An unknown key is ignored without error.
        if (item != null)
        {
            _set.Remove(item);
        }
    }

    public async Task Delete(Expression<Func<T, bool>> predicate)
    {
        // Loads the matches first; when nothing matches, nothing is removed.
        _set.RemoveRange(await _set.Where(predicate).ToListAsync());
    }
}
