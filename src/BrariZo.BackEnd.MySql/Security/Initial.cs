/*
 * Builds the security schema on MySQL through SecurityTables, and removes it through the same
 * helper when the migration is rolled back.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using BrariZo.Platform.Security.Repositories;

#nullable disable

namespace BrariZo.Platform.Data.MySql.Migrations.Security
{
    [DbContext(typeof(SecurityDbContext))]
    [Migration("20221128141556_Initial")]
    public partial class Initial : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Passes 255, a column callback that returns null for every column, and the MySQL
            // value-generation annotation name with IdentityColumn as its value.
            SecurityTables.Up(migrationBuilder, 255, column => null, "MySql:ValueGenerationStrategy", MySqlValueGenerationStrategy.IdentityColumn);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            SecurityTables.Down(migrationBuilder);
        }
    }
}
