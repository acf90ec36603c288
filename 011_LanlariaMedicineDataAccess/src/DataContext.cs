/*
 * Wraps an Entity Framework Core context over sounds, pathologies, dots and dummy dots behind
 * generic create, update, delete and query helpers. The helpers only stage changes in the change
 * tracker, and nothing reaches the database until Commit or CommitAsync calls SaveChanges. Update,
 * Delete and DeleteRange attach untracked entities first, so entities that this context did not
 * load can still be changed or removed. A design-time factory lets EF tooling build the context
 * without the running host.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlaria.Medicine.DataAccess.Extensions;
using Lanlaria.Medicine.DataAccess.Models.Auscultation;
using Dot = Lanlaria.Medicine.DataAccess.Models.Auscultation.Dot;
using Microsoft.EntityFrameworkCore.Design;
using System.Threading.Tasks;

namespace Lanlaria.Medicine.DataAccess
{
    public sealed class DataContext : DbContext, IDataContext
    {
        public DbSet<Sound> Sounds { get; set; }
        public DbSet<Pathology> Pathologys { get; set; }
        public DbSet<Dot> Dots { get; set; }
        public DbSet<DummyDot> DummyDots { get; set; }

        public DataContext(DbContextOptions<DataContext> options) : base(options)
        { }

        public void Create<T>(T entity) where T : class
        {
            var dbSet = Set<T>();
            dbSet.Add(entity);
        }
        public void Update<T>(T entity) where T : class
        {
            // Setting the state marks every property as modified, and on an untracked entity it
            // also starts tracking, so the whole row is written on commit.
            var dbEntityEntry = Entry(entity);
            if (dbEntityEntry.State != EntityState.Modified)
                dbEntityEntry.State = EntityState.Modified;
        }
        public void Update<T>(T entity, Action<T> updateAction) where T : class
        {
            var dbSet = Set<T>();
            var entry = Entry(entity);
            // Attaching before the action records the current values as the original snapshot, so
            // only the changes made by updateAction are detected and saved.
            if (entry.State == EntityState.Detached)
                dbSet.Attach(entity);
            updateAction(entity);
        }
        public void Delete<T>(T entity) where T : class
        {
            var dbSet = Set<T>();
            if (Entry(entity).State == EntityState.Detached)
                dbSet.Attach(entity);
            dbSet.Remove(entity);
        }
        public void DeleteRange<T>(ICollection<T> entities) where T : class
        {
            var dbSet = Set<T>();

            // Each detached entity is attached first so that RemoveRange can mark every one of
            // them as Deleted.
            foreach (var entity in entities)
            {
                if (Entry(entity).State == EntityState.Detached)
                    dbSet.Attach(entity);
            }

            dbSet.RemoveRange(entities);
        }

        public IQueryable<T> Query<T>() where T : class => Set<T>();

        public void Commit() => SaveChanges();
        public Task CommitAsync() => SaveChangesAsync();

        /// <summary>
        /// Applies any pending migrations and creates the database if it does not exist.
        /// </summary>
        public void InitDatabase() => Database.Migrate();

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<Dot>().HasKey(dot => dot.Id);
            modelBuilder.Entity<Pathology>().HasKey(pathology => pathology.Id);
            modelBuilder.Entity<Sound>().HasKey(sound => sound.Id);
            modelBuilder.Entity<DummyDot>().HasKey(dummyDot => dummyDot.Id);
        }
    }

    internal class SqliteDesignTimeDbContextFactory : IDesignTimeDbContextFactory<DataContext>
    {
        public DataContext CreateDbContext(string[] args)
        {
            return new DataContext(new DbContextOptionsBuilder<DataContext>().UseDefaultSqLiteOptions());
        }
    }
}
