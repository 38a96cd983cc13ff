/*
 * Adds an optional SectionName column to OrderConfigurationItem on SQL Server, and removes it on
 * rollback. BuildTargetModel then describes the whole orders model as it stands after that step.
 * It lists each entity's columns with their SQL Server types, lengths, keys and indexes, then the
 * relationships with their delete behaviors, then the collection navigations. Only Up and Down
 * emit SQL. The target model is read by EF when it computes the next migration, and entities and
 * properties are named by string, so it needs none of the entity classes.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using BrariZo.OrdersModule.Data.Repositories;

#nullable disable

namespace BrariZo.OrdersModule.Data.SqlServer.Migrations
{
    /// <summary>
    /// These two attributes bind the migration to OrderDbContext and give it its identifier. EF
    /// Core applies migrations in identifier order and records the identifier in the migrations
    /// history table. Renaming the identifier after the migration has been applied makes EF treat
    /// it as a new, unapplied migration.
    /// </summary>
    [DbContext(typeof(OrderDbContext))]
    [Migration("20260604145413_AddConfigurationItemSectionName")]
    public class AddConfigurationItemSectionName : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so SQL Server can add it to a table that already holds rows
            // without a default value. Every existing configuration item reads back SectionName as
            // NULL until something writes to it. The 256 limit here must stay equal to the
            // HasMaxLength(256) recorded for SectionName in BuildTargetModel. If they differ, the
            // next generated migration will show an AlterColumn for this column.
            migrationBuilder.AddColumn<string>(
                name: "SectionName",
                table: "OrderConfigurationItem",
                type: "nvarchar(256)",
                maxLength: 256,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back drops the column and every section name stored in it. Running Up again
            // recreates the column empty, with NULL in all rows, and does not bring the old values
            // back.
            migrationBuilder.DropColumn(
                name: "SectionName",
                table: "OrderConfigurationItem");
        }

        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // BuildTargetModel records the model as it stands after Up has run. EF compares the
            // next model change against this snapshot, so it has to describe exactly what Up
            // leaves in the database. The value 128 is SQL Server's limit on identifier length. EF
            // uses it when shortening generated names for keys and indexes.
            modelBuilder
                .HasAnnotation("ProductVersion", "10.0.5")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            // This makes identity the default way SQL Server generates values for numeric keys.
            // Every key in this model is an nvarchar(128) string, so no column here takes an
            // identity from this setting.
            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);

            // Each entity is named by its full type name as a string, and each property pairs its
            // CLR type, length and required flag with an explicit SQL Server column type.
            // HasColumnType decides the stored type, so the nvarchar length written in the type
            // string is what the database enforces.
            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.AddressEntity", b =>
                {
                    // The key is a string of up to 128 characters and is generated on add.
                    // Whatever produces the value has to fit within nvarchar(128), or the insert
                    // fails with a truncation error.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Id").ValueGeneratedOnAdd().HasMaxLength(128), "nvarchar(128)");

                    // String properties without IsRequired map to nullable columns. AddressType,
                    // like most text here, may therefore be NULL, and only City and CountryName
                    // are NOT NULL in this table.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("AddressType").HasMaxLength(64), "nvarchar(64)");

                    // City and CountryName are required, so their columns are NOT NULL. An address
                    // saved without either one is rejected.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("City").IsRequired().HasMaxLength(128), "nvarchar(128)");

                    // CountryCode allows at most three characters, so any code used must fit in
                    // three.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CountryCode").HasMaxLength(3), "nvarchar(3)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CountryName").IsRequired().HasMaxLength(128), "nvarchar(128)");

                    // This foreign key has no HasMaxLength, but its column type is nvarchar(128)
                    // to match the CustomerOrder key it references. SQL Server requires a foreign
                    // key column and its referenced column to have compatible types. Changing the
                    // width of the key means changing every one of these columns as well.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CustomerOrderId"), "nvarchar(128)");

                    // nvarchar lengths count UTF-16 code units, and each unit takes two bytes. A
                    // character outside the Basic Multilingual Plane uses two of these 128 units.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Description").HasMaxLength(128), "nvarchar(128)");

                    // Email allows 256 characters, twice the width of the name columns around it.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Email").HasMaxLength(256), "nvarchar(256)");

                    // FirstName, MiddleName and LastName allow 128 characters each, so together
                    // they can hold 384. Name on its own allows 2048.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("FirstName").HasMaxLength(128), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("LastName").HasMaxLength(128), "nvarchar(128)");

                    // Line1 and Line2 each allow 2048 characters. With Name they are the widest
                    // limited columns in this table.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Line1").HasMaxLength(2048), "nvarchar(2048)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Line2").HasMaxLength(2048), "nvarchar(2048)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("MiddleName").HasMaxLength(128), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Name").HasMaxLength(2048), "nvarchar(2048)");

                    // Organization allows 512 characters. That is more than the 255 given to
                    // OrganizationName on orders, payments and shipments.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Organization").HasMaxLength(512), "nvarchar(512)");

                    // OuterId has the 128-character width it has on every other entity here, but
                    // addresses do not index it.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("OuterId").HasMaxLength(128), "nvarchar(128)");

                    // An address can belong to an order, a payment or a shipment. All three links
                    // are nullable, so each row sets whichever links apply.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("PaymentInId"), "nvarchar(128)");

                    // Phone and PostalCode are both free text of up to 64 characters, and nothing
                    // in the schema checks their format.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Phone").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("PostalCode").HasMaxLength(64), "nvarchar(64)");

                    // RegionId and RegionName are independent optional columns, so a row can carry
                    // either of them, both or neither.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("RegionId").HasMaxLength(128), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("RegionName").HasMaxLength(128), "nvarchar(128)");

                    // Like the other parent links, ShipmentId is limited only by its nvarchar(128)
                    // type. That is the width of every Id key in this model.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ShipmentId"), "nvarchar(128)");

                    // The indexes on the three parent keys support loading the addresses of an
                    // order, payment or shipment, and help the cascade deletes find matching rows.
                    b.HasKey("Id");

                    // These are plain non-unique indexes, so any number of addresses can point at
                    // the same order, payment or shipment.
                    b.HasIndex("CustomerOrderId");

                    b.HasIndex("PaymentInId");

                    b.HasIndex("ShipmentId");

                    // Passing a null schema places the table in the connection's default schema.
                    b.ToTable("OrderAddress", (string)null);
                });

            // A capture links optionally to a payment through PaymentId and optionally to an
            // order. It carries two Money amounts, cancellation fields, a transaction id and the
            // four audit columns.
            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.CaptureEntity", b =>
                {
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Id").ValueGeneratedOnAdd().HasMaxLength(128), "nvarchar(128)");

                    // The SQL Server money type keeps four decimal places, so values with more
                    // precision are rounded on the way in. For example, 10.12345 is stored as
                    // 10.1235. Every Money column in this model follows the same rule.
                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("Amount"), "Money");

                    // CancelReason, CancelledDate and CancelledState are all optional, so a row
                    // can record a cancellation with or without a reason. IsCancelled below is a
                    // NOT NULL bit and always holds true or false.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CancelReason").HasMaxLength(2048), "nvarchar(2048)");

                    // datetime2 stores no time zone or offset. A DateTime written here comes back
                    // with Kind Unspecified, so the zone the values are in has to be agreed
                    // outside the column.
                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime?>(b.Property<DateTime?>("CancelledDate"), "datetime2");

                    // CancelledState allows only 32 characters, half the 64 given to Status.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CancelledState").HasMaxLength(32), "nvarchar(32)");

                    // A non-nullable bool maps to a NOT NULL bit. The row always stores a value,
                    // namely the one the entity carries when it is saved.
                    RelationalPropertyBuilderExtensions.HasColumnType<bool>(b.Property<bool>("CloseTransaction"), "bit");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Comment").HasMaxLength(2048), "nvarchar(2048)");

                    // CreatedBy and ModifiedBy allow 64 characters on every entity that has them,
                    // so any user name recorded there must fit that width.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CreatedBy").HasMaxLength(64), "nvarchar(64)");

                    // CreatedDate is a non-nullable DateTime and so NOT NULL. An unset DateTime is
                    // DateTime.MinValue, which datetime2 can hold, so a row saved without a
                    // creation time is accepted with that value.
                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime>(b.Property<DateTime>("CreatedDate"), "datetime2");

                    // Currency is required and limited to three characters.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Currency").IsRequired().HasMaxLength(3), "nvarchar(3)");

                    // CustomerOrderId is optional here, so a capture can exist without an order.
                    // The unique index below leaves such rows out.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CustomerOrderId"), "nvarchar(128)");

                    // IsApproved and IsCancelled are NOT NULL bits, and the snapshot gives them no
                    // database default, so each insert supplies them.
                    RelationalPropertyBuilderExtensions.HasColumnType<bool>(b.Property<bool>("IsApproved"), "bit");

                    RelationalPropertyBuilderExtensions.HasColumnType<bool>(b.Property<bool>("IsCancelled"), "bit");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ModifiedBy").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime?>(b.Property<DateTime?>("ModifiedDate"), "datetime2");

                    // Number is required but neither indexed nor unique, so the database accepts
                    // two captures with the same number.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Number").IsRequired().HasMaxLength(64), "nvarchar(64)");

                    // Captures do not index OuterId, although orders, payments and shipments do.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("OuterId").HasMaxLength(128), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ParentOperationId").HasMaxLength(128), "nvarchar(128)");

                    // PaymentId is nullable. A capture without a payment lies outside the payment
                    // cascade and is never deleted by it.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("PaymentId"), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Status").HasMaxLength(64), "nvarchar(64)");

                    // Amount and Sum are separate NOT NULL Money columns, and nothing in the
                    // schema keeps them equal or relates one to the other. Money holds values up
                    // to about 922 trillion, so anything larger overflows rather than being
                    // stored.
                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("Sum"), "Money");

                    // TransactionId is required, so every capture names one. Its uniqueness is
                    // checked only within an order, by the filtered index below.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("TransactionId").IsRequired().HasMaxLength(128), "nvarchar(128)");

                    // VendorId allows 256 characters here and on refunds, 128 on line items, and
                    // 64 on payments and shipments.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("VendorId").HasMaxLength(256), "nvarchar(256)");

                    b.HasKey("Id");

                    b.HasIndex("CustomerOrderId");

                    // The unique index that follows combines TransactionId and CustomerOrderId, up
                    // to 128 characters each. Its key is therefore at most 256 + 256 = 512 bytes,
                    // well within SQL Server's index key limit.
                    b.HasIndex("PaymentId");

                    // A unique index with a filter applies only to rows where CustomerOrderId is
                    // not NULL. Inside one order, two captures cannot share a TransactionId.
                    // Captures with no order are never checked against each other. For example,
                    // two rows with TransactionId T and order O conflict. Two rows with
                    // TransactionId T and a NULL order are both accepted.
                    b.HasIndex("TransactionId", "CustomerOrderId").IsUnique().HasFilter("[CustomerOrderId] IS NOT NULL");

                    b.ToTable("OrderCapture", (string)null);
                });

            // Each capture item joins one capture to one line item with a quantity, and holds no
            // money columns of its own.
            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.CaptureItemEntity", b =>
                {
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Id").ValueGeneratedOnAdd().HasMaxLength(128), "nvarchar(128)");

                    // CaptureId and LineItemId are required, so every capture item belongs to
                    // exactly one capture and one line item.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CaptureId").IsRequired(), "nvarchar(128)");

                    // Capture items carry the full set of audit columns. Addresses, discounts, fee
                    // details and tax details have none.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CreatedBy").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime>(b.Property<DateTime>("CreatedDate"), "datetime2");

                    // Through this required link, deleting a line item also deletes its capture
                    // items, as set in the relationship section.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("LineItemId").IsRequired(), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ModifiedBy").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime?>(b.Property<DateTime?>("ModifiedDate"), "datetime2");

                    // OuterId here is neither indexed nor required.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("OuterId").HasMaxLength(128), "nvarchar(128)");

                    // Quantity is a 32-bit int, so it holds values up to 2,147,483,647. The column
                    // does not stop zero or negative values.
                    RelationalPropertyBuilderExtensions.HasColumnType<int>(b.Property<int>("Quantity"), "int");

                    b.HasKey("Id");

                    // The capture link is Restrict, so SQL Server rejects deleting a capture while
                    // rows here still point at it. This index lets that check find those rows.
                    b.HasIndex("CaptureId");

                    b.HasIndex("LineItemId");

                    b.ToTable("OrderCaptureItem", (string)null);
                });

            // Up adds one column to this entity's table. This block therefore has to list exactly
            // the columns the table has once Up has run.
            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.ConfigurationItemEntity", b =>
                {
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Id").ValueGeneratedOnAdd().HasMaxLength(128), "nvarchar(128)");

                    // CatalogId and CategoryId are optional and allow 128 characters here. On line
                    // items CatalogId is required, and both allow only 64.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CatalogId").HasMaxLength(128), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CategoryId").HasMaxLength(128), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CreatedBy").HasMaxLength(64), "nvarchar(64)");

                    // Configuration items carry the same four audit columns as captures and line
                    // items, with CreatedDate NOT NULL and ModifiedDate nullable.
                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime>(b.Property<DateTime>("CreatedDate"), "datetime2");

                    // CustomText allows up to 255 characters. Longer input fails with a truncation
                    // error instead of being cut short silently.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CustomText").HasMaxLength(255), "nvarchar(255)");

                    // ImageUrl is limited to 1028 characters, while URLs in
                    // OrderConfigurationItemFile allow 2083. The two limits are separate, and a
                    // value copied between them must fit the smaller one.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ImageUrl").HasMaxLength(1028), "nvarchar(1028)");

                    // LineItemId is required, so a configuration item cannot exist without a line
                    // item. Its delete is handled by ClientCascade in the relationship section
                    // below.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("LineItemId").IsRequired().HasMaxLength(128), "nvarchar(128)");

                    // ModifiedBy and ModifiedDate are optional and stay NULL until something
                    // writes them.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ModifiedBy").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime?>(b.Property<DateTime?>("ModifiedDate"), "datetime2");

                    // Name allows 1024 characters, the same width as Name on a line item.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Name").HasMaxLength(1024), "nvarchar(1024)");

                    // Price and SalePrice are NOT NULL Money, so a configuration item always
                    // stores a price. It stores 0 when the entity leaves the price at the decimal
                    // default.
                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("Price"), "Money");

                    // ProductId is optional here, although ProductId on a line item is required.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ProductId").HasMaxLength(128), "nvarchar(128)");

                    // Quantity is a NOT NULL int, so an entity that never sets it stores 0.
                    RelationalPropertyBuilderExtensions.HasColumnType<int>(b.Property<int>("Quantity"), "int");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("SalePrice"), "Money");

                    // SectionId and SectionName are separate optional columns. Nothing in the
                    // schema requires one when the other is set.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("SectionId").HasMaxLength(128), "nvarchar(128)");

                    // This mirrors the column added by Up: an optional value of up to 256
                    // characters. It sits in alphabetical order with the other properties, like
                    // all entries in this snapshot.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("SectionName").HasMaxLength(256), "nvarchar(256)");

                    // Sku is optional here but required on line items, with the same 128-character
                    // width.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Sku").HasMaxLength(128), "nvarchar(128)");

                    // Type is required and limited to 64 characters.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Type").IsRequired().HasMaxLength(64), "nvarchar(64)");

                    b.HasKey("Id");

                    // This index serves lookups of a line item's configuration items. It also
                    // serves the database's foreign-key check when a line item is deleted.
                    b.HasIndex("LineItemId");

                    // The table name must be the one that Up and Down pass to AddColumn and
                    // DropColumn, OrderConfigurationItem.
                    b.ToTable("OrderConfigurationItem", (string)null);
                });

            // Each file belongs to exactly one configuration item through a required link, and
            // records a name, content type, size and URL.
            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.ConfigurationItemFileEntity", b =>
                {
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Id").ValueGeneratedOnAdd().HasMaxLength(128), "nvarchar(128)");

                    // ConfigurationItemId is required and explicitly capped at 128 characters, the
                    // width of the configuration item key it references.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ConfigurationItemId").IsRequired().HasMaxLength(128), "nvarchar(128)");

                    // ContentType is optional free text of up to 128 characters.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ContentType").HasMaxLength(128), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CreatedBy").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime>(b.Property<DateTime>("CreatedDate"), "datetime2");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ModifiedBy").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime?>(b.Property<DateTime?>("ModifiedDate"), "datetime2");

                    // Name allows 1024 characters, while Url below allows 2083.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Name").HasMaxLength(1024), "nvarchar(1024)");

                    // Size is a 64-bit bigint, so file sizes beyond the int range still fit.
                    RelationalPropertyBuilderExtensions.HasColumnType<long>(b.Property<long>("Size"), "bigint");

                    // Url is required and allows up to 2083 characters.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Url").IsRequired().HasMaxLength(2083), "nvarchar(2083)");

                    b.HasKey("Id");

                    // This index serves the cascade from the configuration item, so SQL Server can
                    // find the files to delete along with it.
                    b.HasIndex("ConfigurationItemId");

                    b.ToTable("OrderConfigurationItemFile", (string)null);
                });

            // Most other entities refer back to this one through a CustomerOrderId column. Some
            // hold that link themselves, others reach it through a line item, payment or shipment.
            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.CustomerOrderEntity", b =>
                {
                    // The key is 128 characters wide, but CustomerId and StoreId on this table
                    // allow only 64.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Id").ValueGeneratedOnAdd().HasMaxLength(128), "nvarchar(128)");

                    // CancelReason, CancelledDate and CancelledState are optional, matching the
                    // cancellation columns on captures, payments, refunds and shipments.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CancelReason").HasMaxLength(2048), "nvarchar(2048)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime?>(b.Property<DateTime?>("CancelledDate"), "datetime2");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CancelledState").HasMaxLength(32), "nvarchar(32)");

                    // ChannelId is optional and limited to 64 characters.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ChannelId").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Comment").HasMaxLength(2048), "nvarchar(2048)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CreatedBy").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime>(b.Property<DateTime>("CreatedDate"), "datetime2");

                    // Currency is required here, as it is on line items, payments, shipments,
                    // captures, refunds and discounts. It is optional on fee details and gateway
                    // transactions.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Currency").IsRequired().HasMaxLength(3), "nvarchar(3)");

                    // CustomerId and StoreId are required on every order, even anonymous ones.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CustomerId").IsRequired().HasMaxLength(64), "nvarchar(64)");

                    // CustomerName, EmployeeName, OrganizationName and StoreName each allow 255
                    // characters and sit beside their ids. Nothing in the schema keeps a stored
                    // name in step with its source.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CustomerName").HasMaxLength(255), "nvarchar(255)");

                    // Every amount on the order is a NOT NULL Money column. A pair such as
                    // DiscountTotal and DiscountTotalWithTax is stored separately, and the
                    // database does not derive one from the other.
                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("DiscountAmount"), "Money");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("DiscountTotal"), "Money");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("DiscountTotalWithTax"), "Money");

                    // EmployeeId is optional and 64 characters wide.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("EmployeeId").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("EmployeeName").HasMaxLength(255), "nvarchar(255)");

                    // Fee, FeeWithTax, FeeTotal and FeeTotalWithTax are four independent Money
                    // columns.
                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("Fee"), "Money");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("FeeTotal"), "Money");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("FeeTotalWithTax"), "Money");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("FeeWithTax"), "Money");

                    // HandlingTotal and HandlingTotalWithTax follow the same NOT NULL Money rule.
                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("HandlingTotal"), "Money");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("HandlingTotalWithTax"), "Money");

                    // IsAnonymous, IsApproved, IsCancelled and IsPrototype are NOT NULL bits, so
                    // every order states each of them as true or false.
                    RelationalPropertyBuilderExtensions.HasColumnType<bool>(b.Property<bool>("IsAnonymous"), "bit");

                    RelationalPropertyBuilderExtensions.HasColumnType<bool>(b.Property<bool>("IsApproved"), "bit");

                    RelationalPropertyBuilderExtensions.HasColumnType<bool>(b.Property<bool>("IsCancelled"), "bit");

                    RelationalPropertyBuilderExtensions.HasColumnType<bool>(b.Property<bool>("IsPrototype"), "bit");

                    // LanguageCode allows 16 characters and may be NULL.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("LanguageCode").HasMaxLength(16), "nvarchar(16)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ModifiedBy").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime?>(b.Property<DateTime?>("ModifiedDate"), "datetime2");

                    // Number is required and allows 64 characters, but it is neither indexed nor
                    // unique on orders either.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Number").IsRequired().HasMaxLength(64), "nvarchar(64)");

                    // OrganizationId is optional and 64 characters wide, the same as EmployeeId
                    // and ChannelId.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("OrganizationId").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("OrganizationName").HasMaxLength(255), "nvarchar(255)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("OuterId").HasMaxLength(128), "nvarchar(128)");

                    // ParentOperationId allows 128 characters and carries no foreign key, so the
                    // database does not check what it names.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ParentOperationId").HasMaxLength(128), "nvarchar(128)");

                    // PaymentTotal and PaymentTotalWithTax are stored as given, and no constraint
                    // compares them with the payment rows.
                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("PaymentTotal"), "Money");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("PaymentTotalWithTax"), "Money");

                    // PurchaseOrderNumber is optional free text of up to 128 characters.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("PurchaseOrderNumber").HasMaxLength(128), "nvarchar(128)");

                    // SQL Server sets a rowversion column itself on every insert and update.
                    // Because it is a concurrency token, EF adds the value it last read to the
                    // WHERE clause of each UPDATE and DELETE on the order. If another writer has
                    // changed the row since, no row matches and EF throws
                    // DbUpdateConcurrencyException. Only the order row carries this token. Changes
                    // to child tables alone do not bump it.
                    RelationalPropertyBuilderExtensions.HasColumnType<byte[]>(b.Property<byte[]>("RowVersion").IsConcurrencyToken().ValueGeneratedOnAddOrUpdate(), "rowversion");

                    // ShippingTotal and ShippingTotalWithTax are stored separately, like the other
                    // totals.
                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("ShippingTotal"), "Money");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("ShippingTotalWithTax"), "Money");

                    // ShoppingCartId has no index and no foreign key. The database neither checks
                    // that the cart exists nor speeds up lookups by it.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ShoppingCartId").HasMaxLength(128), "nvarchar(128)");

                    // Status is free text of up to 64 characters, and the schema does not limit
                    // which values appear.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Status").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("StoreId").IsRequired().HasMaxLength(64), "nvarchar(64)");

                    // StoreName sits next to the required StoreId and may be NULL.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("StoreName").HasMaxLength(255), "nvarchar(255)");

                    // SubTotal and SubTotalWithTax are NOT NULL Money, like every other total
                    // here.
                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("SubTotal"), "Money");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("SubTotalWithTax"), "Money");

                    // SubscriptionId and SubscriptionNumber are optional 64-character columns with
                    // no index.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("SubscriptionId").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("SubscriptionNumber").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("Sum"), "Money");

                    // decimal(18,4) allows 14 digits before the point and 4 after. A rate given
                    // with more than four decimal places is rounded by SQL Server when it is
                    // stored.
                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("TaxPercentRate"), "decimal(18,4)");

                    // TaxTotal and Total are NOT NULL Money like the other amounts, each rounded
                    // to four decimal places when stored.
                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("TaxTotal"), "Money");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("Total"), "Money");

                    // The primary key is the 128-character Id. SQL Server makes it the clustered
                    // index by default, so rows are stored in Id order.
                    b.HasKey("Id");

                    // OuterId is indexed so orders can be looked up by that value. The index is
                    // not unique, so duplicate OuterId values are accepted.
                    b.HasIndex("OuterId");

                    // Unlike the other tables in this model, this one has no Order prefix in its
                    // name.
                    b.ToTable("CustomerOrder", (string)null);
                });

            // A discount can belong to an order, a line item, a payment or a shipment. All four
            // links are optional, and each has its own index.
            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.DiscountEntity", b =>
                {
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Id").ValueGeneratedOnAdd().HasMaxLength(128), "nvarchar(128)");

                    // CouponCode is optional, 64 characters wide and not indexed.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CouponCode").HasMaxLength(64), "nvarchar(64)");

                    // CouponInvalidDescription allows 1024 characters, the same as
                    // PromotionDescription.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CouponInvalidDescription").HasMaxLength(1024), "nvarchar(1024)");

                    // Currency is required and three characters long, while the amounts below are
                    // Money.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Currency").IsRequired().HasMaxLength(3), "nvarchar(3)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CustomerOrderId"), "nvarchar(128)");

                    // DiscountAmount and DiscountAmountWithTax are separate NOT NULL Money
                    // columns.
                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("DiscountAmount"), "Money");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("DiscountAmountWithTax"), "Money");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("LineItemId"), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("PaymentInId"), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("PromotionDescription").HasMaxLength(1024), "nvarchar(1024)");

                    // PromotionId allows 64 characters and PromotionName 128, and neither is
                    // indexed.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("PromotionId").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("PromotionName").HasMaxLength(128), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ShipmentId"), "nvarchar(128)");

                    b.HasKey("Id");

                    // There is one index per parent key, matching the four optional links set in
                    // the relationship section.
                    b.HasIndex("CustomerOrderId");

                    b.HasIndex("LineItemId");

                    b.HasIndex("PaymentInId");

                    b.HasIndex("ShipmentId");

                    b.ToTable("OrderDiscount", (string)null);
                });

            // Fee details have no audit columns, like addresses, discounts and tax details. They
            // carry only an amount, a currency, a description, a fee id and parent links.
            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.FeeDetailEntity", b =>
                {
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Id").ValueGeneratedOnAdd().HasMaxLength(128), "nvarchar(128)");

                    // Amount is the only money column here and is NOT NULL.
                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("Amount"), "Money");

                    // FeeDetail allows 128 characters for Currency, while other tables allow 3.
                    // Values moved from this column into those tables must fit three characters.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Currency").HasMaxLength(128), "nvarchar(128)");

                    // CustomerOrderId is optional. The order link cascades, while the other three
                    // parent links are Restrict.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CustomerOrderId"), "nvarchar(128)");

                    // nvarchar(max) has no length check, so descriptions of any size are accepted.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Description"), "nvarchar(max)");

                    // FeeId is an optional 128-character value with no index or foreign key.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("FeeId").HasMaxLength(128), "nvarchar(128)");

                    // LineItemId, PaymentInId and ShipmentId are optional links, and their delete
                    // behavior is Restrict, set in the relationship section.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("LineItemId"), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("PaymentInId"), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ShipmentId"), "nvarchar(128)");

                    b.HasKey("Id");

                    // Each parent link has its own index, which the Restrict checks use when a
                    // parent is deleted.
                    b.HasIndex("CustomerOrderId");

                    b.HasIndex("LineItemId");

                    b.HasIndex("PaymentInId");

                    b.HasIndex("ShipmentId");

                    b.ToTable("OrderFeeDetail", (string)null);
                });

            // Line items carry product, pricing, fulfillment and dimension columns, and belong
            // optionally to an order. Capture, refund and shipment items, configuration items and
            // several detail tables point at them.
            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.LineItemEntity", b =>
                {
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Id").ValueGeneratedOnAdd().HasMaxLength(128), "nvarchar(128)");

                    // CancelReason and CancelledDate are optional. Unlike orders, payments and
                    // shipments, line items have no CancelledState column.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CancelReason").HasMaxLength(2048), "nvarchar(2048)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime?>(b.Property<DateTime?>("CancelledDate"), "datetime2");

                    // On a line item, CatalogId is required and limited to 64 characters. On a
                    // configuration item the same name is optional and allows 128. A value copied
                    // from a configuration item can therefore fail here.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CatalogId").IsRequired().HasMaxLength(64), "nvarchar(64)");

                    // CategoryId allows 64 characters here, half the 128 allowed on configuration
                    // items.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CategoryId").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Comment").HasMaxLength(2048), "nvarchar(2048)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CreatedBy").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime>(b.Property<DateTime>("CreatedDate"), "datetime2");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Currency").IsRequired().HasMaxLength(3), "nvarchar(3)");

                    // CustomerOrderId is optional, so a line item can exist outside any order, and
                    // the order cascade never reaches such a row.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CustomerOrderId"), "nvarchar(128)");

                    // The discount and fee amounts, with and without tax, are four separate NOT
                    // NULL Money columns.
                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("DiscountAmount"), "Money");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("DiscountAmountWithTax"), "Money");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("Fee"), "Money");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("FeeWithTax"), "Money");

                    // FulfillmentCenterId and FulfillmentLocationCode allow 64 characters.
                    // FulfillmentCenterName allows 128 here and 255 on shipments.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("FulfillmentCenterId").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("FulfillmentCenterName").HasMaxLength(128), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("FulfillmentLocationCode").HasMaxLength(64), "nvarchar(64)");

                    // The dimension columns use precision 18 and scale 4, so 1.23456 is stored as
                    // 1.2346. They are nullable, so a line item can leave them unknown.
                    RelationalPropertyBuilderExtensions.HasColumnType<decimal?>(b.Property<decimal?>("Height").HasPrecision(18, 4), "decimal(18,4)");

                    // ImageUrl allows 1028 characters, the same as on configuration items.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ImageUrl").HasMaxLength(1028), "nvarchar(1028)");

                    RelationalPropertyBuilderExtensions.HasColumnType<bool>(b.Property<bool>("IsCancelled"), "bit");

                    // IsConfigured is a NOT NULL bit, stored independently of whether any
                    // configuration item rows exist for the line item.
                    RelationalPropertyBuilderExtensions.HasColumnType<bool>(b.Property<bool>("IsConfigured"), "bit");

                    // IsDiscountAmountRounded and IsGift are NOT NULL bits, like the other flags.
                    RelationalPropertyBuilderExtensions.HasColumnType<bool>(b.Property<bool>("IsDiscountAmountRounded"), "bit");

                    RelationalPropertyBuilderExtensions.HasColumnType<bool>(b.Property<bool>("IsGift"), "bit");

                    // The property name is used exactly as spelled, because EF maps it to the
                    // column by that name. Changing the spelling here or on the entity produces a
                    // column rename.
                    RelationalPropertyBuilderExtensions.HasColumnType<bool>(b.Property<bool>("IsReccuring"), "bit");

                    // Length and Width use the same nullable decimal(18,4) as Height, so each
                    // dimension keeps four decimal places or stays NULL.
                    RelationalPropertyBuilderExtensions.HasColumnType<decimal?>(b.Property<decimal?>("Length").HasPrecision(18, 4), "decimal(18,4)");

                    // MeasureUnit and WeightUnit are free text of up to 32 characters, and the
                    // schema does not tie them to the numbers they describe.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("MeasureUnit").HasMaxLength(32), "nvarchar(32)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ModifiedBy").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime?>(b.Property<DateTime?>("ModifiedDate"), "datetime2");

                    // Name, ProductId and Sku are required on every line item.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Name").IsRequired().HasMaxLength(1024), "nvarchar(1024)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("OuterId").HasMaxLength(128), "nvarchar(128)");

                    // Price and PriceWithTax are separate NOT NULL Money columns.
                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("Price"), "Money");

                    // PriceId is an optional 128-character value with no index or foreign key.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("PriceId").HasMaxLength(128), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("PriceWithTax"), "Money");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ProductId").IsRequired().HasMaxLength(128), "nvarchar(128)");

                    // ProductOuterId allows 128 characters and ProductType 64, and both are
                    // optional.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ProductOuterId").HasMaxLength(128), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ProductType").HasMaxLength(64), "nvarchar(64)");

                    // Quantity is a NOT NULL int, so a line item that never sets it stores 0.
                    RelationalPropertyBuilderExtensions.HasColumnType<int>(b.Property<int>("Quantity"), "int");

                    // ShippingMethodCode allows 64 characters, the same width as
                    // ShipmentMethodCode on shipments.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ShippingMethodCode").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Sku").IsRequired().HasMaxLength(128), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Status").HasMaxLength(64), "nvarchar(64)");

                    // TaxPercentRate gets decimal(18,4) from the column type alone, without the
                    // HasPrecision call that the dimension columns make.
                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("TaxPercentRate"), "decimal(18,4)");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("TaxTotal"), "Money");

                    // TaxType is optional free text of up to 64 characters.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("TaxType").HasMaxLength(64), "nvarchar(64)");

                    // VendorId allows 128 characters on line items.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("VendorId").HasMaxLength(128), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal?>(b.Property<decimal?>("Weight").HasPrecision(18, 4), "decimal(18,4)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("WeightUnit").HasMaxLength(32), "nvarchar(32)");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal?>(b.Property<decimal?>("Width").HasPrecision(18, 4), "decimal(18,4)");

                    // The key is the only unique constraint on line items.
                    b.HasKey("Id");

                    // Line items are found only through their order. The index on CustomerOrderId
                    // also serves the cascade delete from CustomerOrder.
                    b.HasIndex("CustomerOrderId");

                    b.ToTable("OrderLineItem", (string)null);
                });

            // A row can point at a capture, an order, a line item, a payment, a refund or a
            // shipment, each through its own optional key. It also carries ObjectType and ObjectId
            // as plain columns.
            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.OrderDynamicPropertyObjectValueEntity", b =>
                {
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Id").ValueGeneratedOnAdd().HasMaxLength(128), "nvarchar(128)");

                    // Each typed value column is nullable. A row fills the column that matches
                    // ValueType and leaves the others as NULL.
                    RelationalPropertyBuilderExtensions.HasColumnType<bool?>(b.Property<bool?>("BooleanValue"), "bit");

                    // CaptureId, like the other owner keys, is optional and limited only by its
                    // nvarchar(128) type.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CaptureId"), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CreatedBy").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime>(b.Property<DateTime>("CreatedDate"), "datetime2");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CustomerOrderId"), "nvarchar(128)");

                    // DateTimeValue is a nullable datetime2, so it carries no time zone either.
                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime?>(b.Property<DateTime?>("DateTimeValue"), "datetime2");

                    // decimal(18,5) leaves 13 digits before the point. A larger value makes the
                    // insert or update fail with an arithmetic overflow rather than being
                    // truncated.
                    RelationalPropertyBuilderExtensions.HasColumnType<decimal?>(b.Property<decimal?>("DecimalValue"), "decimal(18,5)");

                    // DictionaryItemId is an optional 128-character value with no foreign key
                    // here.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("DictionaryItemId").HasMaxLength(128), "nvarchar(128)");

                    // IntegerValue is a nullable 32-bit int and holds values from -2,147,483,648
                    // to 2,147,483,647.
                    RelationalPropertyBuilderExtensions.HasColumnType<int?>(b.Property<int?>("IntegerValue"), "int");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("LineItemId"), "nvarchar(128)");

                    // Locale allows 64 characters and may be NULL.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Locale").HasMaxLength(64), "nvarchar(64)");

                    // LongTextValue has no length limit. ShortTextValue is limited to 512
                    // characters.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("LongTextValue"), "nvarchar(max)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ModifiedBy").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime?>(b.Property<DateTime?>("ModifiedDate"), "datetime2");

                    // ObjectId is a plain 128-character column with no foreign key. It pairs with
                    // ObjectType in one of the named indexes.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ObjectId").HasMaxLength(128), "nvarchar(128)");

                    // ObjectType allows up to 256 characters and leads every composite index
                    // below. Lookups that filter on ObjectType plus one owner key can use those
                    // indexes.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ObjectType").HasMaxLength(256), "nvarchar(256)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("PaymentInId"), "nvarchar(128)");

                    // PropertyId allows 128 characters and PropertyName 256. Both are optional and
                    // neither is indexed.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("PropertyId").HasMaxLength(128), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("PropertyName").HasMaxLength(256), "nvarchar(256)");

                    // RefundId is optional, indexed below, and its link cascades with the refund.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("RefundId"), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ShipmentId"), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ShortTextValue").HasMaxLength(512), "nvarchar(512)");

                    // ValueType is required, so every row states which typed column holds its
                    // value.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ValueType").IsRequired().HasMaxLength(64), "nvarchar(64)");

                    b.HasKey("Id");

                    // The single-column indexes on the owner keys sit beside the composite
                    // ObjectType indexes, so a query that filters on an owner key alone can still
                    // use an index.
                    b.HasIndex("CaptureId");

                    b.HasIndex("CustomerOrderId");

                    b.HasIndex("LineItemId");

                    b.HasIndex("PaymentInId");

                    b.HasIndex("RefundId");

                    b.HasIndex("ShipmentId");

                    // The index name is set explicitly instead of using EF's default name.
                    // Renaming it here makes the next migration drop and recreate the index.
                    b.HasIndex("ObjectType", "CustomerOrderId").HasDatabaseName("IX_OrderDynamicProperty_ObjectType_CustomerOrderId");

                    // These index names do not follow the table name
                    // OrderDynamicPropertyObjectValue, and EF uses each one exactly as given.
                    b.HasIndex("ObjectType", "LineItemId").HasDatabaseName("IX_OrderDynamicProperty_ObjectType_LineItemId");

                    // ObjectType allows 256 characters and ObjectId 128, so this index key is at
                    // most 512 + 256 = 768 bytes.
                    b.HasIndex("ObjectType", "ObjectId").HasDatabaseName("IX_OrderDynamicProperty_ObjectType_ObjectId");

                    b.HasIndex("ObjectType", "PaymentInId").HasDatabaseName("IX_OrderDynamicProperty_ObjectType_PaymentInId");

                    b.HasIndex("ObjectType", "RefundId").HasDatabaseName("IX_OrderDynamicProperty_ObjectType_RefundId");

                    b.HasIndex("ObjectType", "ShipmentId").HasDatabaseName("IX_OrderDynamicProperty_ObjectType_ShipmentId");

                    b.ToTable("OrderDynamicPropertyObjectValue", (string)null);
                });

            // Each row belongs to one payment and stores request and response payloads, processing
            // state and an attempt count.
            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.PaymentGatewayTransactionEntity", b =>
                {
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Id").ValueGeneratedOnAdd().HasMaxLength(128), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("Amount"), "Money");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CreatedBy").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime>(b.Property<DateTime>("CreatedDate"), "datetime2");

                    // Currency is optional here, unlike most tables with money columns, but it is
                    // still limited to three characters.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Currency").HasMaxLength(3), "nvarchar(3)");

                    // GatewayIpAddress allows 128 characters, more than the 45 that the longest
                    // textual IPv6 address needs.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("GatewayIpAddress").HasMaxLength(128), "nvarchar(128)");

                    // IsProcessed is a NOT NULL bit, while ProcessedDate and ProcessError beside
                    // it are optional.
                    RelationalPropertyBuilderExtensions.HasColumnType<bool>(b.Property<bool>("IsProcessed"), "bit");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ModifiedBy").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime?>(b.Property<DateTime?>("ModifiedDate"), "datetime2");

                    // Note allows 2048 characters.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Note").HasMaxLength(2048), "nvarchar(2048)");

                    // PaymentInId is required. Gateway transactions cascade with their payment, so
                    // deleting the payment removes them.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("PaymentInId").IsRequired(), "nvarchar(128)");

                    // ProcessAttemptCount is a plain int with no default constraint shown, so a
                    // new row starts at whatever value the entity sets.
                    RelationalPropertyBuilderExtensions.HasColumnType<int>(b.Property<int>("ProcessAttemptCount"), "int");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ProcessError").HasMaxLength(2048), "nvarchar(2048)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime?>(b.Property<DateTime?>("ProcessedDate"), "datetime2");

                    // Request and response payloads are nvarchar(max), so any size is stored
                    // without truncation.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("RequestData"), "nvarchar(max)");

                    // ResponseCode allows 64 characters, while the payloads around it have no
                    // limit.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ResponseCode").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ResponseData"), "nvarchar(max)");

                    // Status and Type are optional free text of up to 64 characters.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Status").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Type").HasMaxLength(64), "nvarchar(64)");

                    b.HasKey("Id");

                    // The only secondary index is on PaymentInId, which the cascade from the
                    // payment uses to find the rows it deletes.
                    b.HasIndex("PaymentInId");

                    b.ToTable("OrderPaymentGatewayTransaction", (string)null);
                });

            // A payment belongs optionally to an order and to a shipment. It is the parent of
            // captures, refunds, gateway transactions and several detail tables.
            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.PaymentInEntity", b =>
                {
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Id").ValueGeneratedOnAdd().HasMaxLength(128), "nvarchar(128)");

                    // AuthorizedDate, CapturedDate, IncomingDate and VoidedDate are all nullable
                    // datetime2 columns and stay NULL until something writes them.
                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime?>(b.Property<DateTime?>("AuthorizedDate"), "datetime2");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CancelReason").HasMaxLength(2048), "nvarchar(2048)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime?>(b.Property<DateTime?>("CancelledDate"), "datetime2");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CancelledState").HasMaxLength(32), "nvarchar(32)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime?>(b.Property<DateTime?>("CapturedDate"), "datetime2");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Comment").HasMaxLength(2048), "nvarchar(2048)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CreatedBy").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime>(b.Property<DateTime>("CreatedDate"), "datetime2");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Currency").IsRequired().HasMaxLength(3), "nvarchar(3)");

                    // A payment requires CustomerId, just as an order does, limited to 64
                    // characters.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CustomerId").IsRequired().HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CustomerName").HasMaxLength(255), "nvarchar(255)");

                    // CustomerOrderId is optional, so a payment can exist without an order and
                    // then falls outside the order cascade.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CustomerOrderId"), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("DiscountAmount"), "Money");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("DiscountAmountWithTax"), "Money");

                    // GatewayCode is optional, 64 characters wide and not indexed.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("GatewayCode").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime?>(b.Property<DateTime?>("IncomingDate"), "datetime2");

                    RelationalPropertyBuilderExtensions.HasColumnType<bool>(b.Property<bool>("IsApproved"), "bit");

                    RelationalPropertyBuilderExtensions.HasColumnType<bool>(b.Property<bool>("IsCancelled"), "bit");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ModifiedBy").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime?>(b.Property<DateTime?>("ModifiedDate"), "datetime2");

                    // Number is required and 64 characters long, with no uniqueness enforced.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Number").IsRequired().HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("OrganizationId").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("OrganizationName").HasMaxLength(255), "nvarchar(255)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("OuterId").HasMaxLength(128), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ParentOperationId").HasMaxLength(128), "nvarchar(128)");

                    // Price, PriceWithTax, Sum, Total, TotalWithTax and the discount and tax
                    // amounts are all NOT NULL Money.
                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("Price"), "Money");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("PriceWithTax"), "Money");

                    // Purpose allows 1024 characters.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Purpose").HasMaxLength(1024), "nvarchar(1024)");

                    // A payment can optionally point at a shipment. That link is Restrict, so it
                    // blocks deleting the shipment.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ShipmentId"), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Status").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("Sum"), "Money");

                    // TaxPercentRate keeps four decimal places, so 0.123456 is stored as 0.1235.
                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("TaxPercentRate"), "decimal(18,4)");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("TaxTotal"), "Money");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("TaxType").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("Total"), "Money");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("TotalWithTax"), "Money");

                    // VendorId allows only 64 characters on payments.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("VendorId").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime?>(b.Property<DateTime?>("VoidedDate"), "datetime2");

                    b.HasKey("Id");

                    b.HasIndex("CustomerOrderId");

                    // OuterId is indexed on payments, as it is on orders and shipments.
                    b.HasIndex("OuterId");

                    // The ShipmentId index serves the Restrict check when a shipment is deleted.
                    b.HasIndex("ShipmentId");

                    b.ToTable("OrderPaymentIn", (string)null);
                });

            // Refunds have the same shape as captures: an optional payment, an optional order link
            // and a transaction id unique per order. They add reason columns and their own refund
            // items.
            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.RefundEntity", b =>
                {
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Id").ValueGeneratedOnAdd().HasMaxLength(128), "nvarchar(128)");

                    // Amount and Sum are separate NOT NULL Money columns.
                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("Amount"), "Money");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CancelReason").HasMaxLength(2048), "nvarchar(2048)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime?>(b.Property<DateTime?>("CancelledDate"), "datetime2");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CancelledState").HasMaxLength(32), "nvarchar(32)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Comment").HasMaxLength(2048), "nvarchar(2048)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CreatedBy").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime>(b.Property<DateTime>("CreatedDate"), "datetime2");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Currency").IsRequired().HasMaxLength(3), "nvarchar(3)");

                    // CustomerOrderId is optional, and rows without it are left out of the
                    // filtered unique index.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CustomerOrderId"), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<bool>(b.Property<bool>("IsApproved"), "bit");

                    RelationalPropertyBuilderExtensions.HasColumnType<bool>(b.Property<bool>("IsCancelled"), "bit");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ModifiedBy").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime?>(b.Property<DateTime?>("ModifiedDate"), "datetime2");

                    // Number is required and 64 characters long.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Number").IsRequired().HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("OuterId").HasMaxLength(128), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ParentOperationId").HasMaxLength(128), "nvarchar(128)");

                    // PaymentId is optional, so a refund without a payment lies outside the
                    // payment cascade.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("PaymentId"), "nvarchar(128)");

                    // The reason columns are nvarchar(max) with no limit.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ReasonCode"), "nvarchar(max)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ReasonMessage"), "nvarchar(max)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("RejectReasonMessage"), "nvarchar(max)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Status").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("Sum"), "Money");

                    // TransactionId is required and 128 characters long, the same as on captures.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("TransactionId").IsRequired().HasMaxLength(128), "nvarchar(128)");

                    // VendorId allows 256 characters, matching captures.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("VendorId").HasMaxLength(256), "nvarchar(256)");

                    b.HasKey("Id");

                    b.HasIndex("CustomerOrderId");

                    b.HasIndex("PaymentId");

                    // Refunds follow the same rule as captures. TransactionId is unique per order
                    // only when CustomerOrderId is set, and rows without an order are left out of
                    // the check.
                    b.HasIndex("TransactionId", "CustomerOrderId").IsUnique().HasFilter("[CustomerOrderId] IS NOT NULL");

                    b.ToTable("OrderRefund", (string)null);
                });

            // Each refund item joins one refund to one line item with a quantity, and both links
            // are required.
            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.RefundItemEntity", b =>
                {
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Id").ValueGeneratedOnAdd().HasMaxLength(128), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CreatedBy").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime>(b.Property<DateTime>("CreatedDate"), "datetime2");

                    // LineItemId is required, and deleting the line item deletes its refund items.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("LineItemId").IsRequired(), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ModifiedBy").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime?>(b.Property<DateTime?>("ModifiedDate"), "datetime2");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("OuterId").HasMaxLength(128), "nvarchar(128)");

                    // Quantity is a NOT NULL int with no range check in the schema.
                    RelationalPropertyBuilderExtensions.HasColumnType<int>(b.Property<int>("Quantity"), "int");

                    // RefundId is required, and its Restrict link means a refund cannot be deleted
                    // while items still point at it.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("RefundId").IsRequired(), "nvarchar(128)");

                    b.HasKey("Id");

                    b.HasIndex("LineItemId");

                    b.HasIndex("RefundId");

                    b.ToTable("OrderRefundItem", (string)null);
                });

            // A shipment belongs to exactly one order and carries fulfillment, pricing, dimension
            // and tracking columns. Packages, items and several detail tables hang off it.
            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.ShipmentEntity", b =>
                {
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Id").ValueGeneratedOnAdd().HasMaxLength(128), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CancelReason").HasMaxLength(2048), "nvarchar(2048)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime?>(b.Property<DateTime?>("CancelledDate"), "datetime2");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CancelledState").HasMaxLength(32), "nvarchar(32)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Comment").HasMaxLength(2048), "nvarchar(2048)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CreatedBy").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime>(b.Property<DateTime>("CreatedDate"), "datetime2");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Currency").IsRequired().HasMaxLength(3), "nvarchar(3)");

                    // A shipment always belongs to an order. The relationship is required and
                    // cascades, so deleting the order removes its shipments.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CustomerOrderId").IsRequired(), "nvarchar(128)");

                    // DeliveryDate is a nullable datetime2.
                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime?>(b.Property<DateTime?>("DeliveryDate"), "datetime2");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("DiscountAmount"), "Money");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("DiscountAmountWithTax"), "Money");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("EmployeeId").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("EmployeeName").HasMaxLength(255), "nvarchar(255)");

                    // Fee, FeeWithTax, Price, PriceWithTax and the totals are all NOT NULL Money.
                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("Fee"), "Money");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("FeeWithTax"), "Money");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("FulfillmentCenterId").HasMaxLength(64), "nvarchar(64)");

                    // FulfillmentCenterName allows 255 characters here but 128 on line items.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("FulfillmentCenterName").HasMaxLength(255), "nvarchar(255)");

                    // Height, Length, Width, Weight and VolumetricWeight use nullable
                    // decimal(18,4), so 2.34567 is stored as 2.3457.
                    RelationalPropertyBuilderExtensions.HasColumnType<decimal?>(b.Property<decimal?>("Height").HasPrecision(18, 4), "decimal(18,4)");

                    RelationalPropertyBuilderExtensions.HasColumnType<bool>(b.Property<bool>("IsApproved"), "bit");

                    RelationalPropertyBuilderExtensions.HasColumnType<bool>(b.Property<bool>("IsCancelled"), "bit");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal?>(b.Property<decimal?>("Length").HasPrecision(18, 4), "decimal(18,4)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("MeasureUnit").HasMaxLength(32), "nvarchar(32)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ModifiedBy").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime?>(b.Property<DateTime?>("ModifiedDate"), "datetime2");

                    // Number is required and 64 characters long, with no uniqueness.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Number").IsRequired().HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("OrganizationId").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("OrganizationName").HasMaxLength(255), "nvarchar(255)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("OuterId").HasMaxLength(128), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ParentOperationId").HasMaxLength(128), "nvarchar(128)");

                    // PickupLocationId is an optional 128-character value with no index or foreign
                    // key.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("PickupLocationId").HasMaxLength(128), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("Price"), "Money");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("PriceWithTax"), "Money");

                    // ShipmentMethodCode and ShipmentMethodOption are optional and allow 64
                    // characters each.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ShipmentMethodCode").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ShipmentMethodOption").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Status").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("Sum"), "Money");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("TaxPercentRate"), "decimal(18,4)");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("TaxTotal"), "Money");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("TaxType").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("Total"), "Money");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("TotalWithTax"), "Money");

                    // TrackingNumber is optional and not indexed.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("TrackingNumber").HasMaxLength(128), "nvarchar(128)");

                    // TrackingUrl has no length limit, unlike TrackingNumber, which allows 128
                    // characters.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("TrackingUrl"), "nvarchar(max)");

                    // VendorId allows 64 characters on shipments.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("VendorId").HasMaxLength(64), "nvarchar(64)");

                    // VolumetricWeight uses the same (18,4) precision as the other dimension
                    // columns, and NULL means it has not been given.
                    RelationalPropertyBuilderExtensions.HasColumnType<decimal?>(b.Property<decimal?>("VolumetricWeight").HasPrecision(18, 4), "decimal(18,4)");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal?>(b.Property<decimal?>("Weight").HasPrecision(18, 4), "decimal(18,4)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("WeightUnit").HasMaxLength(32), "nvarchar(32)");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal?>(b.Property<decimal?>("Width").HasPrecision(18, 4), "decimal(18,4)");

                    b.HasKey("Id");

                    // Shipments index only CustomerOrderId and OuterId. The link from payments to
                    // a shipment is indexed on the payment side.
                    b.HasIndex("CustomerOrderId");

                    b.HasIndex("OuterId");

                    b.ToTable("OrderShipment", (string)null);
                });

            // A shipment item joins a line item to a shipment with a quantity, optionally inside a
            // package. All three links cascade.
            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.ShipmentItemEntity", b =>
                {
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Id").ValueGeneratedOnAdd().HasMaxLength(128), "nvarchar(128)");

                    // BarCode is optional free text of up to 128 characters, like the package
                    // barcode.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("BarCode").HasMaxLength(128), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CreatedBy").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime>(b.Property<DateTime>("CreatedDate"), "datetime2");

                    // LineItemId and ShipmentId are both required, so an item needs both a line
                    // item and a shipment.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("LineItemId").IsRequired(), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ModifiedBy").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime?>(b.Property<DateTime?>("ModifiedDate"), "datetime2");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("OuterId").HasMaxLength(128), "nvarchar(128)");

                    // Quantity is a NOT NULL int with no range check.
                    RelationalPropertyBuilderExtensions.HasColumnType<int>(b.Property<int>("Quantity"), "int");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ShipmentId").IsRequired(), "nvarchar(128)");

                    // ShipmentPackageId is nullable, so an item can belong to a shipment without
                    // being assigned to a package.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ShipmentPackageId"), "nvarchar(128)");

                    // Status allows 128 characters here, twice the 64 that Status allows on most
                    // other tables.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Status").HasMaxLength(128), "nvarchar(128)");

                    b.HasKey("Id");

                    b.HasIndex("LineItemId");

                    b.HasIndex("ShipmentId");

                    // The ShipmentPackageId index serves the cascade from a deleted package to its
                    // items.
                    b.HasIndex("ShipmentPackageId");

                    b.ToTable("OrderShipmentItem", (string)null);
                });

            // A package belongs to one shipment and carries its own dimensions and package type,
            // and shipment items may point at it.
            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.ShipmentPackageEntity", b =>
                {
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Id").ValueGeneratedOnAdd().HasMaxLength(128), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("BarCode").HasMaxLength(128), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CreatedBy").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime>(b.Property<DateTime>("CreatedDate"), "datetime2");

                    // Package dimensions use the same nullable decimal(18,4) columns as shipments
                    // and line items.
                    RelationalPropertyBuilderExtensions.HasColumnType<decimal?>(b.Property<decimal?>("Height").HasPrecision(18, 4), "decimal(18,4)");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal?>(b.Property<decimal?>("Length").HasPrecision(18, 4), "decimal(18,4)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("MeasureUnit").HasMaxLength(32), "nvarchar(32)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ModifiedBy").HasMaxLength(64), "nvarchar(64)");

                    RelationalPropertyBuilderExtensions.HasColumnType<DateTime?>(b.Property<DateTime?>("ModifiedDate"), "datetime2");

                    // PackageType is optional free text of up to 64 characters.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("PackageType").HasMaxLength(64), "nvarchar(64)");

                    // A package always belongs to a shipment and is deleted in cascade with it.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ShipmentId").IsRequired(), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal?>(b.Property<decimal?>("Weight").HasPrecision(18, 4), "decimal(18,4)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("WeightUnit").HasMaxLength(32), "nvarchar(32)");

                    RelationalPropertyBuilderExtensions.HasColumnType<decimal?>(b.Property<decimal?>("Width").HasPrecision(18, 4), "decimal(18,4)");

                    b.HasKey("Id");

                    b.HasIndex("ShipmentId");

                    b.ToTable("OrderShipmentPackage", (string)null);
                });

            // A tax detail carries a name, a rate and an amount. It may belong to an order, a line
            // item, a payment or a shipment, each through an optional link.
            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.TaxDetailEntity", b =>
                {
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Id").ValueGeneratedOnAdd().HasMaxLength(128), "nvarchar(128)");

                    // Amount is Money and keeps four decimal places, while Rate below keeps only
                    // two.
                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("Amount"), "Money");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("CustomerOrderId"), "nvarchar(128)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("LineItemId"), "nvarchar(128)");

                    // Name allows 1024 characters.
                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("Name").HasMaxLength(1024), "nvarchar(1024)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("PaymentInId"), "nvarchar(128)");

                    // Rate keeps only two decimal places, so SQL Server rounds 12.345 to 12.35.
                    // HasPrecision and the column type both say (18,2). Changing one without the
                    // other leaves the model and the column out of step.
                    RelationalPropertyBuilderExtensions.HasColumnType<decimal>(b.Property<decimal>("Rate").HasPrecision(18, 2), "decimal(18,2)");

                    RelationalPropertyBuilderExtensions.HasColumnType<string>(b.Property<string>("ShipmentId"), "nvarchar(128)");

                    b.HasKey("Id");

                    // There is one index per optional parent link, and each serves the cascade
                    // from that parent.
                    b.HasIndex("CustomerOrderId");

                    b.HasIndex("LineItemId");

                    b.HasIndex("PaymentInId");

                    b.HasIndex("ShipmentId");

                    b.ToTable("OrderTaxDetail", (string)null);
                });

            // From here on, the snapshot repeats entity blocks to add relationships, and EF merges
            // each block into the entity of the same name declared above.
            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.AddressEntity", b =>
                {
                    // Each address foreign key cascades, so deleting an order, payment or shipment
                    // removes the addresses linked to it.
                    b.HasOne("BrariZo.OrdersModule.Data.Model.CustomerOrderEntity", "CustomerOrder")
                        .WithMany("Addresses")
                        .HasForeignKey("CustomerOrderId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // An address that points at two parents is removed when either of them is
                    // deleted.
                    b.HasOne("BrariZo.OrdersModule.Data.Model.PaymentInEntity", "PaymentIn")
                        .WithMany("Addresses")
                        .HasForeignKey("PaymentInId")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.HasOne("BrariZo.OrdersModule.Data.Model.ShipmentEntity", "Shipment")
                        .WithMany("Addresses")
                        .HasForeignKey("ShipmentId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // Navigation names the reference property on this side. The collection on the
                    // other side is the name passed to WithMany.
                    b.Navigation("CustomerOrder");

                    b.Navigation("PaymentIn");

                    b.Navigation("Shipment");
                });

            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.CaptureEntity", b =>
                {
                    // No inverse collection is declared on CustomerOrderEntity, and no delete
                    // behavior is set. For an optional relationship EF's default is ClientSetNull.
                    // The database gets no cascade on this key, and EF clears CustomerOrderId only
                    // on captures it is tracking. Captures are deleted in cascade through their
                    // payment.
                    b.HasOne("BrariZo.OrdersModule.Data.Model.CustomerOrderEntity", "CustomerOrder")
                        .WithMany()
                        .HasForeignKey("CustomerOrderId");

                    // Captures cascade with their payment, and their capture items are removed
                    // through the line item cascade. A capture still holding items blocks its own
                    // delete because that link is Restrict.
                    b.HasOne("BrariZo.OrdersModule.Data.Model.PaymentInEntity", "Payment")
                        .WithMany("Captures")
                        .HasForeignKey("PaymentId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // Both reference navigations stay declared, even though the order side has no
                    // collection for captures.
                    b.Navigation("CustomerOrder");

                    b.Navigation("Payment");
                });

            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.CaptureItemEntity", b =>
                {
                    // Restrict together with IsRequired means a capture can be deleted only after
                    // its capture items are gone. EF does not remove tracked items for it either.
                    b.HasOne("BrariZo.OrdersModule.Data.Model.CaptureEntity", "Capture")
                        .WithMany("Items")
                        .HasForeignKey("CaptureId")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    // The line item link is required and cascades, so deleting a line item deletes
                    // its capture items in the database.
                    b.HasOne("BrariZo.OrdersModule.Data.Model.LineItemEntity", "LineItem")
                        .WithMany("CaptureItems")
                        .HasForeignKey("LineItemId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Capture");

                    b.Navigation("LineItem");
                });

            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.ConfigurationItemEntity", b =>
                {
                    // ClientCascade deletes configuration items only when EF is tracking them. The
                    // database constraint itself takes no action, so SQL Server rejects deleting a
                    // line item whose configuration items were not loaded and removed first.
                    b.HasOne("BrariZo.OrdersModule.Data.Model.LineItemEntity", "LineItem")
                        .WithMany("ConfigurationItems")
                        .HasForeignKey("LineItemId")
                        .OnDelete(DeleteBehavior.ClientCascade)
                        .IsRequired();

                    b.Navigation("LineItem");
                });

            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.ConfigurationItemFileEntity", b =>
                {
                    // Files cascade in the database when their configuration item is deleted. This
                    // applies even when the item itself is removed by EF's ClientCascade.
                    b.HasOne("BrariZo.OrdersModule.Data.Model.ConfigurationItemEntity", "ConfigurationItem")
                        .WithMany("Files")
                        .HasForeignKey("ConfigurationItemId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("ConfigurationItem");
                });

            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.DiscountEntity", b =>
                {
                    // Every discount link cascades, so a discount goes away with whichever parent
                    // it points at.
                    b.HasOne("BrariZo.OrdersModule.Data.Model.CustomerOrderEntity", "CustomerOrder")
                        .WithMany("Discounts")
                        .HasForeignKey("CustomerOrderId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // A discount linked to both an order and a line item is removed when either of
                    // them is deleted.
                    b.HasOne("BrariZo.OrdersModule.Data.Model.LineItemEntity", "LineItem")
                        .WithMany("Discounts")
                        .HasForeignKey("LineItemId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // The payment and shipment links cascade in the same way.
                    b.HasOne("BrariZo.OrdersModule.Data.Model.PaymentInEntity", "PaymentIn")
                        .WithMany("Discounts")
                        .HasForeignKey("PaymentInId")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.HasOne("BrariZo.OrdersModule.Data.Model.ShipmentEntity", "Shipment")
                        .WithMany("Discounts")
                        .HasForeignKey("ShipmentId")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.Navigation("CustomerOrder");

                    b.Navigation("LineItem");

                    b.Navigation("PaymentIn");

                    b.Navigation("Shipment");
                });

            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.FeeDetailEntity", b =>
                {
                    // Only this link cascades. Deleting the order removes its fee details, but
                    // deleting a line item, payment or shipment that a fee detail still points at
                    // fails.
                    b.HasOne("BrariZo.OrdersModule.Data.Model.CustomerOrderEntity", "CustomerOrder")
                        .WithMany("FeeDetails")
                        .HasForeignKey("CustomerOrderId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // Restrict maps to no action in the database, and EF leaves tracked fee
                    // details untouched when their line item is deleted.
                    b.HasOne("BrariZo.OrdersModule.Data.Model.LineItemEntity", "LineItem")
                        .WithMany("FeeDetails")
                        .HasForeignKey("LineItemId")
                        .OnDelete(DeleteBehavior.Restrict);

                    b.HasOne("BrariZo.OrdersModule.Data.Model.PaymentInEntity", "PaymentIn")
                        .WithMany("FeeDetails")
                        .HasForeignKey("PaymentInId")
                        .OnDelete(DeleteBehavior.Restrict);

                    b.HasOne("BrariZo.OrdersModule.Data.Model.ShipmentEntity", "Shipment")
                        .WithMany("FeeDetails")
                        .HasForeignKey("ShipmentId")
                        .OnDelete(DeleteBehavior.Restrict);

                    b.Navigation("CustomerOrder");

                    b.Navigation("LineItem");

                    b.Navigation("PaymentIn");

                    b.Navigation("Shipment");
                });

            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.LineItemEntity", b =>
                {
                    // Deleting an order removes its line items. From there the cascades reach
                    // capture items, refund items, shipment items, discounts, tax details and
                    // dynamic property values. Fee details and configuration items linked only
                    // through the line item do not cascade in the database.
                    b.HasOne("BrariZo.OrdersModule.Data.Model.CustomerOrderEntity", "CustomerOrder")
                        .WithMany("Items")
                        .HasForeignKey("CustomerOrderId")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.Navigation("CustomerOrder");
                });

            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.OrderDynamicPropertyObjectValueEntity", b =>
                {
                    // No delete behavior is set here, so the optional default ClientSetNull
                    // applies. Deleting a capture does not remove its dynamic property values in
                    // the database. EF clears CaptureId only on values it has loaded.
                    b.HasOne("BrariZo.OrdersModule.Data.Model.CaptureEntity", "Capture")
                        .WithMany("DynamicPropertyObjectValues")
                        .HasForeignKey("CaptureId");

                    // Dynamic property values cascade with every owner type except captures.
                    // Capture-owned values follow the ClientSetNull default set above.
                    b.HasOne("BrariZo.OrdersModule.Data.Model.CustomerOrderEntity", "CustomerOrder")
                        .WithMany("DynamicPropertyObjectValues")
                        .HasForeignKey("CustomerOrderId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // The LineItem, PaymentIn, Refund and Shipment links all cascade, so a value
                    // row goes with whichever of those owners it names.
                    b.HasOne("BrariZo.OrdersModule.Data.Model.LineItemEntity", "LineItem")
                        .WithMany("DynamicPropertyObjectValues")
                        .HasForeignKey("LineItemId")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.HasOne("BrariZo.OrdersModule.Data.Model.PaymentInEntity", "PaymentIn")
                        .WithMany("DynamicPropertyObjectValues")
                        .HasForeignKey("PaymentInId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // The refund link cascades, even though the refund's own items point at it
                    // through Restrict.
                    b.HasOne("BrariZo.OrdersModule.Data.Model.RefundEntity", "Refund")
                        .WithMany("DynamicPropertyObjectValues")
                        .HasForeignKey("RefundId")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.HasOne("BrariZo.OrdersModule.Data.Model.ShipmentEntity", "Shipment")
                        .WithMany("DynamicPropertyObjectValues")
                        .HasForeignKey("ShipmentId")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.Navigation("Capture");

                    b.Navigation("CustomerOrder");

                    b.Navigation("LineItem");

                    b.Navigation("PaymentIn");

                    b.Navigation("Refund");

                    b.Navigation("Shipment");
                });

            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.PaymentGatewayTransactionEntity", b =>
                {
                    // This relationship is required and cascades, so transactions never outlive
                    // their payment.
                    b.HasOne("BrariZo.OrdersModule.Data.Model.PaymentInEntity", "PaymentIn")
                        .WithMany("Transactions")
                        .HasForeignKey("PaymentInId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("PaymentIn");
                });

            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.PaymentInEntity", b =>
                {
                    // Payments cascade with their order but not with their shipment.
                    b.HasOne("BrariZo.OrdersModule.Data.Model.CustomerOrderEntity", "CustomerOrder")
                        .WithMany("InPayments")
                        .HasForeignKey("CustomerOrderId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // Restrict on the shipment link: deleting a shipment fails while a payment
                    // still points at it.
                    b.HasOne("BrariZo.OrdersModule.Data.Model.ShipmentEntity", "Shipment")
                        .WithMany("InPayments")
                        .HasForeignKey("ShipmentId")
                        .OnDelete(DeleteBehavior.Restrict);

                    b.Navigation("CustomerOrder");

                    b.Navigation("Shipment");
                });

            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.RefundEntity", b =>
                {
                    // This has the same shape as the capture's order link. There is no inverse
                    // navigation, and the default ClientSetNull applies, so refunds are removed in
                    // cascade through their payment, not through the order.
                    b.HasOne("BrariZo.OrdersModule.Data.Model.CustomerOrderEntity", "CustomerOrder")
                        .WithMany()
                        .HasForeignKey("CustomerOrderId");

                    // Refunds cascade with their payment, and payments in turn cascade with their
                    // order.
                    b.HasOne("BrariZo.OrdersModule.Data.Model.PaymentInEntity", "Payment")
                        .WithMany("Refunds")
                        .HasForeignKey("PaymentId")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.Navigation("CustomerOrder");

                    b.Navigation("Payment");
                });

            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.RefundItemEntity", b =>
                {
                    // Deleting a line item removes its refund items in the database.
                    b.HasOne("BrariZo.OrdersModule.Data.Model.LineItemEntity", "LineItem")
                        .WithMany("RefundItems")
                        .HasForeignKey("LineItemId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // Restrict: a refund cannot be deleted while any refund item still points at
                    // it.
                    b.HasOne("BrariZo.OrdersModule.Data.Model.RefundEntity", "Refund")
                        .WithMany("Items")
                        .HasForeignKey("RefundId")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    b.Navigation("LineItem");

                    b.Navigation("Refund");
                });

            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.ShipmentEntity", b =>
                {
                    // Deleting an order removes its shipments. From them, packages, shipment
                    // items, addresses, discounts, tax details and dynamic property values go too.
                    // Payments linked to a shipment block the delete unless the order cascade has
                    // already removed them.
                    b.HasOne("BrariZo.OrdersModule.Data.Model.CustomerOrderEntity", "CustomerOrder")
                        .WithMany("Shipments")
                        .HasForeignKey("CustomerOrderId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("CustomerOrder");
                });

            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.ShipmentItemEntity", b =>
                {
                    // Deleting a line item removes its shipment items.
                    b.HasOne("BrariZo.OrdersModule.Data.Model.LineItemEntity", "LineItem")
                        .WithMany("ShipmentItems")
                        .HasForeignKey("LineItemId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // Deleting a shipment removes its items as well, and the link is required.
                    b.HasOne("BrariZo.OrdersModule.Data.Model.ShipmentEntity", "Shipment")
                        .WithMany("Items")
                        .HasForeignKey("ShipmentId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // Package membership is optional, and deleting a package also deletes the
                    // shipment items in it, not just the link.
                    b.HasOne("BrariZo.OrdersModule.Data.Model.ShipmentPackageEntity", "ShipmentPackage")
                        .WithMany("Items")
                        .HasForeignKey("ShipmentPackageId")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.Navigation("LineItem");

                    b.Navigation("Shipment");

                    b.Navigation("ShipmentPackage");
                });

            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.ShipmentPackageEntity", b =>
                {
                    // This link is required and cascades. Deleting a shipment removes its
                    // packages, and the package link then removes any items in them.
                    b.HasOne("BrariZo.OrdersModule.Data.Model.ShipmentEntity", "Shipment")
                        .WithMany("Packages")
                        .HasForeignKey("ShipmentId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Shipment");
                });

            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.TaxDetailEntity", b =>
                {
                    // Tax details cascade from each of their four possible parents.
                    b.HasOne("BrariZo.OrdersModule.Data.Model.CustomerOrderEntity", "CustomerOrder")
                        .WithMany("TaxDetails")
                        .HasForeignKey("CustomerOrderId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // The line item, payment and shipment links cascade just like the order link.
                    b.HasOne("BrariZo.OrdersModule.Data.Model.LineItemEntity", "LineItem")
                        .WithMany("TaxDetails")
                        .HasForeignKey("LineItemId")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.HasOne("BrariZo.OrdersModule.Data.Model.PaymentInEntity", "PaymentIn")
                        .WithMany("TaxDetails")
                        .HasForeignKey("PaymentInId")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.HasOne("BrariZo.OrdersModule.Data.Model.ShipmentEntity", "Shipment")
                        .WithMany("TaxDetails")
                        .HasForeignKey("ShipmentId")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.Navigation("CustomerOrder");

                    b.Navigation("LineItem");

                    b.Navigation("PaymentIn");

                    b.Navigation("Shipment");
                });

            // These blocks only declare the collection side of relationships already set up above.
            // They add no columns or constraints.
            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.CaptureEntity", b =>
                {
                    // Captures expose DynamicPropertyObjectValues and Items, the same names passed
                    // to WithMany in the relationship blocks above.
                    b.Navigation("DynamicPropertyObjectValues");

                    b.Navigation("Items");
                });

            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.ConfigurationItemEntity", b =>
                {
                    b.Navigation("Files");
                });

            // The order lists eight collections. Captures and refunds are not among them, because
            // their order links use WithMany with no name.
            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.CustomerOrderEntity", b =>
                {
                    b.Navigation("Addresses");

                    b.Navigation("Discounts");

                    b.Navigation("DynamicPropertyObjectValues");

                    b.Navigation("FeeDetails");

                    b.Navigation("InPayments");

                    // Items here are the order's line items. The name Items also appears on
                    // captures, refunds, shipments and packages for their own child rows.
                    b.Navigation("Items");

                    b.Navigation("Shipments");

                    b.Navigation("TaxDetails");
                });

            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.LineItemEntity", b =>
                {
                    b.Navigation("CaptureItems");

                    b.Navigation("ConfigurationItems");

                    b.Navigation("Discounts");

                    b.Navigation("DynamicPropertyObjectValues");

                    b.Navigation("FeeDetails");

                    b.Navigation("RefundItems");

                    b.Navigation("ShipmentItems");

                    b.Navigation("TaxDetails");
                });

            // A payment exposes addresses, captures, discounts, dynamic values, fee details,
            // refunds, tax details and gateway transactions as collections.
            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.PaymentInEntity", b =>
                {
                    b.Navigation("Addresses");

                    b.Navigation("Captures");

                    b.Navigation("Discounts");

                    b.Navigation("DynamicPropertyObjectValues");

                    b.Navigation("FeeDetails");

                    b.Navigation("Refunds");

                    b.Navigation("TaxDetails");

                    b.Navigation("Transactions");
                });

            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.RefundEntity", b =>
                {
                    b.Navigation("DynamicPropertyObjectValues");

                    b.Navigation("Items");
                });

            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.ShipmentEntity", b =>
                {
                    b.Navigation("Addresses");

                    b.Navigation("Discounts");

                    b.Navigation("DynamicPropertyObjectValues");

                    b.Navigation("FeeDetails");

                    b.Navigation("InPayments");

                    b.Navigation("Items");

                    // Packages and Items are separate collections on a shipment, and an item may
                    // also appear in the Items of one of its packages.
                    b.Navigation("Packages");

                    b.Navigation("TaxDetails");
                });

            modelBuilder.Entity("BrariZo.OrdersModule.Data.Model.ShipmentPackageEntity", b =>
                {
                    // A package's Items are the shipment items whose ShipmentPackageId names that
                    // package.
                    b.Navigation("Items");
                });
#pragma warning restore 612, 618
        }
    }
}
