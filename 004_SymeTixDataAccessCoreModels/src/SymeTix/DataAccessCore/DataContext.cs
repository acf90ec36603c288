/*
 * An Entity Framework Core context that exposes student, group, test, training and operation sets
 * and wraps them in generic create, update, delete and query helpers. Those helpers only change
 * tracking state; nothing reaches the database until Commit or CommitAsync calls SaveChanges. The
 * Update overload that takes an action, Delete and DeleteRange first attach detached entities so
 * the context can track them. OnModelCreating sets keys and cascading one-to-many relations, and a
 * design-time factory builds the context through the UseDefaultSqLiteOptions extension.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using SymeTix.DataAccessCore.Extensions;
using SymeTix.DataAccessCore.Models;
using SymeTix.DataAccessCore.Models.Student;
using SymeTix.DataAccessCore.Models.Training;

namespace SymeTix.DataAccessCore
{
    public sealed class DataContext : DbContext, IDataContext
    {

        public DbSet<Student> Students { get; set; }
        public DbSet<Group> Groups { get; set; }
        public DbSet<Test> Tests { get; set; }
        public DbSet<Training> Exams { get; set; }
        public DbSet<Operation> Acts { get; set; }
        public DataContext(DbContextOptions<DataContext> options) : base(options)
        {

            // This runs on every construction: it creates the schema only if the database is
            // missing and does not apply migrations.
            Database.EnsureCreated();

        }

        public void Create<T>(T entity) where T : class
        {
            Set<T>()
                    .Add(entity);
        }

        public void Update<T>(T entity) where T : class
        {
            var entry = Entry(entity);
            // Marking the entry Modified flags every property for update at the next save, and
            // also attaches an entity that was detached.
            if (entry.State != EntityState.Modified)
            {
                entry.State = EntityState.Modified;
            }
        }


        public void Update<T>(T entity, Action<T> updateAction) where T : class
        {
            var dbSet = Set<T>();
            var entry = Entry(entity);
            // Attaching marks the entity Unchanged, so only the properties that updateAction then
            // changes are written; a detached entity's changes would otherwise be ignored.
            if (entry.State == EntityState.Detached)
            {
                dbSet.Attach(entity);
            }
            updateAction(entity);
        }

        public void Delete<T>(T entity) where T : class
        {
            var dbSet = Set<T>();
            var entry = Entry(entity);
            if (entry.State == EntityState.Detached)
            {
                dbSet.Attach(entity);
            }
            dbSet.Remove(entity);
        }

        public void DeleteRange<T>(ICollection<T> entities) where T : class
        {
            var dbSet = Set<T>();
            // Each detached entity is attached one at a time so that RemoveRange can mark all of
            // them Deleted.
            foreach (var entity in entities)
            {
                var entry = Entry(entity);
                if (entry.State == EntityState.Detached)
                {
                    dbSet.Attach(entity);
                }
            }

            dbSet.RemoveRange(entities);
        }
        public IQueryable<T> Query<T>() where T : class
        {
            return Set<T>().AsQueryable();
        }

        public void Commit()
        {
            this.SaveChanges();
        }

        public Task CommitAsync()
        {
            return this.SaveChangesAsync();
        }

        public void InitDatabase()
        {
            
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<Student>()
                .HasKey(_ => _.Id);
            // Deleting a student also deletes its tests and exams, and deleting a group deletes
            // its students and, through them, their tests and exams.
            modelBuilder.Entity<Student>()
                .HasMany(_ => _.Tests)
                .WithOne(_ => _.Student)
                .OnDelete(DeleteBehavior.Cascade);
            modelBuilder.Entity<Student>()
                .HasMany(_ => _.Exams)
                .WithOne(_ => _.Student)
                .OnDelete(DeleteBehavior.Cascade);

            modelBuilder.Entity<Group>()
                .HasKey(_ => _.Id);
            modelBuilder.Entity<Group>()
                .HasMany(_ => _.Students)
                .WithOne(_ => _.Group)
                .OnDelete(DeleteBehavior.Cascade);

            modelBuilder.Entity<Test>()
                .HasKey(_ => _.Id);

            modelBuilder.Entity<Training>()
                .HasKey(_ => _.Id);
            // A training's acts are deleted together with it.
            modelBuilder.Entity<Training>()
                .HasMany(_ => _.Acts)
                .WithOne(_ => _.Training)
                .OnDelete(DeleteBehavior.Cascade);

            modelBuilder.Entity<Operation>()
                .HasKey(_ => _.Id);
            
        }
    }

    /// <summary>
    /// Design-time tools such as migrations use this factory to build the context; args is ignored.
    /// </summary>
    class SqliteDesignTimeDbContextFactory 
        : Microsoft.EntityFrameworkCore.Design.IDesignTimeDbContextFactory<DataContext>
    {
        public DataContext CreateDbContext(string[] args)
        {
            return new DataContext(new DbContextOptionsBuilder<DataContext>().UseDefaultSqLiteOptions());
        }
    }
}
