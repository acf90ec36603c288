using Microsoft.EntityFrameworkCore;

namespace SymeTix.DataAccessCore.Extensions
{
    public static class DbContextOptionsBuilderExtensions
    {
        /// <summary>
        /// The trainer's own SQLite file in the working directory, apart from the auscultation
        /// database.
        /// </summary>
        public static DbContextOptions<DataContext> UseDefaultSqLiteOptions(this DbContextOptionsBuilder<DataContext> builder)
        {
            return builder.UseSqlite("Data Source=SymeTix.db").Options;
        }
    }
}
