/*
 * Builds the orders schema on PostgreSQL through OrderTables, and drops it through the same helper
 * on rollback.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using BrariZo.OrdersModule.Data.Repositories;

namespace BrariZo.OrdersModule.Data.PostgreSql.Migrations
{
    [DbContext(typeof(OrderDbContext))]
    [Migration("20230221142522_Initial")]
    public partial class Initial : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The filter quotes CustomerOrderId with double quotes, PostgreSQL's identifier
            // quoting. The SQL Server snapshot writes [CustomerOrderId] instead, and the MySQL
            // migration passes null.
            OrderTables.Up(migrationBuilder, "decimal(18,4)", "\"CustomerOrderId\" IS NOT NULL", 63);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            OrderTables.Down(migrationBuilder);
        }
    }
}
