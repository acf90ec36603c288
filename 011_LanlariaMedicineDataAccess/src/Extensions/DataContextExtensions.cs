using Microsoft.EntityFrameworkCore;

namespace Lanlaria.Medicine.DataAccess.Extensions
{
    public static class DataContextExtensions
    {
        /// <summary>
        /// SQLite file of the auscultation database, in the working directory.
        /// </summary>
        public const string DatabaseFileName = "Auscultation.db";

        public static DbContextOptions<DataContext> UseDefaultSqLiteOptions(this DbContextOptionsBuilder<DataContext> builder)
        {
            return builder.UseSqlite($"Data Source={DatabaseFileName}").Options;
        }

        /// <summary>
        /// True when the database file already exists; nothing is created or queried.
        /// </summary>
        public static bool IsContextExist(this IDataContext dataContext)
        {
            return ((DbContext)dataContext).Database.CanConnect();
        }
    }
}
