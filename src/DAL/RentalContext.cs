/*
 * EF Core context for the rental data: one set per entity, lazy-loading proxies turned on, and a
 * set-null rule for a payment's flat.
 */
using DAL.Entities;
using Microsoft.EntityFrameworkCore;

namespace DAL;

public class RentalContext : DbContext
{
    public RentalContext(DbContextOptions<RentalContext> options) : base(options)
    {
    }

    public DbSet<Expenses> Expenses => Set<Expenses>();
    public DbSet<Flat> Flats => Set<Flat>();
    public DbSet<Landlord> Landlords => Set<Landlord>();
    public DbSet<Tenant> Tenants => Set<Tenant>();
    public DbSet<RentalContract> RentalContracts => Set<RentalContract>();
    public DbSet<Transaction> Transactions => Set<Transaction>();
    public DbSet<ExportFiles> ExportFiles => Set<ExportFiles>();
    public DbSet<User> Users => Set<User>();

    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        // Runs for each instance even when options are passed in, adding proxies on top of the
        // SQLite provider; only virtual navigations are lazy loaded.
        optionsBuilder.UseLazyLoadingProxies();
    }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // A payment outlives its flat, as a payment for an unknown flat does.
        modelBuilder.Entity<Transaction>().HasOne(x => x.Flat).WithMany().OnDelete(DeleteBehavior.SetNull);
    }
}
