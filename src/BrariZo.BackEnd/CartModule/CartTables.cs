/*
 * Creates and drops the cart schema: a Cart table, and a CartLineItem table whose rows point at a
 * cart through ShoppingCartId. Up creates the parent first because the line item's foreign key
 * needs Cart to exist, then indexes that key; Down drops the tables in the opposite order. Unlike
 * OrderTables.Up, these methods take no provider settings, so Price always has a precision of 18
 * and a scale of 4, and every name is used exactly as written.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

namespace BrariZo.CartModule.Data.Repositories;

// The cart tables; each column is as the Orders column of that name (CustomerOrder's for Cart,
// OrderLineItem's for CartLineItem). The MySQL and the PostgreSQL Initial call these.
public static class CartTables
{
    public static void Up(MigrationBuilder migrationBuilder)
    {
        migrationBuilder.CreateTable(
            name: "Cart",
            columns: table => new
            {
                Id = table.Column<string>(maxLength: 128, nullable: false),
                StoreId = table.Column<string>(maxLength: 64, nullable: false),
                CustomerId = table.Column<string>(maxLength: 64, nullable: false),
                CustomerName = table.Column<string>(maxLength: 255, nullable: true),
                Currency = table.Column<string>(maxLength: 3, nullable: false),
                Status = table.Column<string>(maxLength: 64, nullable: true),
                CreatedDate = table.Column<DateTime>(nullable: false),
                CreatedBy = table.Column<string>(maxLength: 64, nullable: true),
                ModifiedDate = table.Column<DateTime>(nullable: true),
                ModifiedBy = table.Column<string>(maxLength: 64, nullable: true),
            },
            constraints: table =>
            {
                // Id, a string of at most 128 characters, is the only key; nothing else on Cart is
                // unique, so several carts may share a store and a customer.
                table.PrimaryKey("PK_Cart", x => x.Id);
            });

        migrationBuilder.CreateTable(
            name: "CartLineItem",
            columns: table => new
            {
                Id = table.Column<string>(maxLength: 128, nullable: false),
                ShoppingCartId = table.Column<string>(maxLength: 128, nullable: false),
                ProductId = table.Column<string>(maxLength: 128, nullable: false),
                Sku = table.Column<string>(maxLength: 128, nullable: false),
                Name = table.Column<string>(maxLength: 1024, nullable: false),
                Quantity = table.Column<int>(nullable: false),
                Currency = table.Column<string>(maxLength: 3, nullable: false),
                Price = table.Column<decimal>(precision: 18, scale: 4, nullable: false),
                CreatedDate = table.Column<DateTime>(nullable: false),
                CreatedBy = table.Column<string>(maxLength: 64, nullable: true),
                ModifiedDate = table.Column<DateTime>(nullable: true),
                ModifiedBy = table.Column<string>(maxLength: 64, nullable: true),
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_CartLineItem", x => x.Id);
                // Cascade: deleting a Cart row deletes its CartLineItem rows along with it.
                // ShoppingCartId is not nullable, so every line item must name an existing cart.
                table.ForeignKey(
                    name: "FK_CartLineItem_Cart_ShoppingCartId",
                    column: x => x.ShoppingCartId,
                    principalTable: "Cart",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
            });

        // Indexes the foreign key column, so finding a cart's lines or cascading a cart delete
        // need not scan the whole line-item table.
        migrationBuilder.CreateIndex(
            name: "IX_CartLineItem_ShoppingCartId",
            table: "CartLineItem",
            column: "ShoppingCartId");
    }

    public static void Down(MigrationBuilder migrationBuilder)
    {
        // CartLineItem goes first, because Cart cannot be dropped while another table's foreign
        // key still references it; dropping a table also removes its own index and keys.
        migrationBuilder.DropTable(
            name: "CartLineItem");

        migrationBuilder.DropTable(
            name: "Cart");
    }
}
