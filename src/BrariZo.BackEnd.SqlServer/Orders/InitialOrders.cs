/*
 * Builds the shared Orders schema on SQL Server: Up hands OrderTables.Up this provider's settings,
 * and Down drops everything it made.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using BrariZo.OrdersModule.Data.Repositories;

namespace BrariZo.OrdersModule.Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(OrderDbContext))]
    [Migration("20190530163834_InitialOrders")]
    public partial class InitialOrders : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Money columns take SQL Server's money type, both unique indexes leave out rows whose
            // CustomerOrderId is null, and the limit of 128 keeps every constraint name whole.
            OrderTables.Up(migrationBuilder, "Money", "[CustomerOrderId] IS NOT NULL", 128);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Drops all eighteen Orders tables, dependents before the tables they point at.
            OrderTables.Down(migrationBuilder);
        }
    }
}
