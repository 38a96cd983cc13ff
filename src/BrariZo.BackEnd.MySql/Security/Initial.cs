using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace BrariZo.Platform.Data.MySql.Migrations.Security
{
    [DbContext(typeof(BrariZo.Platform.Security.Repositories.SecurityDbContext))]
    [Migration("20221128141556_Initial")]
    public partial class Initial : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            BrariZo.Platform.Security.Repositories.SecurityTables.Up(migrationBuilder, 255, column => null, "MySql:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.MySqlValueGenerationStrategy.IdentityColumn);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            BrariZo.Platform.Security.Repositories.SecurityTables.Down(migrationBuilder);
        }
    }
}
