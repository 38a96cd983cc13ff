/*
 * Builds the orders schema on MySQL through the shared OrderTables helper, and drops it through
 * the same helper on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using BrariZo.OrdersModule.Data.Repositories;

namespace BrariZo.OrdersModule.Data.MySql.Migrations
{
    [DbContext(typeof(OrderDbContext))]
    [Migration("20230221142500_Initial")]
    public partial class Initial : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Passes decimal(18,4) as the column type and 64. The filter argument is null, where
            // the PostgreSQL orders migration passes a condition on CustomerOrderId.
            OrderTables.Up(migrationBuilder, "decimal(18,4)", null, 64);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            OrderTables.Down(migrationBuilder);
        }
    }
}
