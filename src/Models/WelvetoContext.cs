/*
 * Entity Framework Core context for both tables, kept in a SQLite file welveto.db resolved against
 * the working directory.
 */
using Microsoft.EntityFrameworkCore;

namespace Welveto.Models
{
    public class WelvetoContext : DbContext
    {
        public DbSet<Dates> Dates { get; set; }
        public DbSet<NumberOfTimes> NumberOfTimes { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseSqlite("Data Source=welveto.db");
        }
    }
}
