/*
 * Builds and removes the Orders schema shared by every database provider. Up creates eighteen
 * tables, each only after the tables its foreign keys point at, then adds indexes on key columns
 * and a few lookup columns. Down drops the tables dependents first and ends with CustomerOrder.
 * CustomerOrder is the root: line items, shipments, payments and the detail tables hang off it,
 * mostly through cascading deletes. The three parameters carry the only differences between
 * providers, and the local Name function shortens the two longest foreign-key names when a
 * provider's limit requires it.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

namespace BrariZo.OrdersModule.Data.Repositories;

// The Orders tables as AddConfigurationItemSectionName's target model records them, less
// OrderConfigurationItem.SectionName, which that migration adds. Each provider's Initial calls these.
// No store types are named, so that each provider picks its own, but for the money columns.
public static class OrderTables
{
    // money: the store type of the money columns. uniqueFilter: the filter of the two unique indexes on
    // (TransactionId, CustomerOrderId), null where the provider has none. maxNameLength: the provider's
    // longest identifier; EF cuts a longer name to it, ending in "~".
    public static void Up(MigrationBuilder migrationBuilder, string money, string uniqueFilter, int maxNameLength)
    {
        // Keeps any name of up to maxNameLength characters. A longer name becomes its first
        // maxNameLength - 1 characters plus "~", so it is exactly maxNameLength long. With a limit
        // of 64, the 72-character configuration-file key name becomes 63 characters plus "~",
        // while the 64-character dynamic-property key name passes unchanged. The aim is for these
        // names to match the ones EF derives for the same keys. Names not passed through Name keep
        // their full length whatever the limit.
        string Name(string name) => name.Length <= maxNameLength ? name : name[..(maxNameLength - 1)] + "~";

        // Root table, created first because most later tables hold keys to it. Its amounts use the
        // caller's money store type, while TaxPercentRate is given a precision of 18 and a scale
        // of 4 on every provider. rowVersion: true declares RowVersion as the provider's
        // row-version column rather than a plain byte array.
        migrationBuilder.CreateTable(
            name: "CustomerOrder",
            columns: table => new
            {
                Id = table.Column<string>(maxLength: 128, nullable: false),
                CancelReason = table.Column<string>(maxLength: 2048, nullable: true),
                CancelledDate = table.Column<DateTime>(nullable: true),
                CancelledState = table.Column<string>(maxLength: 32, nullable: true),
                ChannelId = table.Column<string>(maxLength: 64, nullable: true),
                Comment = table.Column<string>(maxLength: 2048, nullable: true),
                CreatedBy = table.Column<string>(maxLength: 64, nullable: true),
                CreatedDate = table.Column<DateTime>(nullable: false),
                Currency = table.Column<string>(maxLength: 3, nullable: false),
                CustomerId = table.Column<string>(maxLength: 64, nullable: false),
                CustomerName = table.Column<string>(maxLength: 255, nullable: true),
                DiscountAmount = table.Column<decimal>(type: money, nullable: false),
                DiscountTotal = table.Column<decimal>(type: money, nullable: false),
                DiscountTotalWithTax = table.Column<decimal>(type: money, nullable: false),
                EmployeeId = table.Column<string>(maxLength: 64, nullable: true),
                EmployeeName = table.Column<string>(maxLength: 255, nullable: true),
                Fee = table.Column<decimal>(type: money, nullable: false),
                FeeTotal = table.Column<decimal>(type: money, nullable: false),
                FeeTotalWithTax = table.Column<decimal>(type: money, nullable: false),
                FeeWithTax = table.Column<decimal>(type: money, nullable: false),
                HandlingTotal = table.Column<decimal>(type: money, nullable: false),
                HandlingTotalWithTax = table.Column<decimal>(type: money, nullable: false),
                IsAnonymous = table.Column<bool>(nullable: false),
                IsApproved = table.Column<bool>(nullable: false),
                IsCancelled = table.Column<bool>(nullable: false),
                IsPrototype = table.Column<bool>(nullable: false),
                LanguageCode = table.Column<string>(maxLength: 16, nullable: true),
                ModifiedBy = table.Column<string>(maxLength: 64, nullable: true),
                ModifiedDate = table.Column<DateTime>(nullable: true),
                Number = table.Column<string>(maxLength: 64, nullable: false),
                OrganizationId = table.Column<string>(maxLength: 64, nullable: true),
                OrganizationName = table.Column<string>(maxLength: 255, nullable: true),
                OuterId = table.Column<string>(maxLength: 128, nullable: true),
                ParentOperationId = table.Column<string>(maxLength: 128, nullable: true),
                PaymentTotal = table.Column<decimal>(type: money, nullable: false),
                PaymentTotalWithTax = table.Column<decimal>(type: money, nullable: false),
                PurchaseOrderNumber = table.Column<string>(maxLength: 128, nullable: true),
                RowVersion = table.Column<byte[]>(rowVersion: true, nullable: true),
                ShippingTotal = table.Column<decimal>(type: money, nullable: false),
                ShippingTotalWithTax = table.Column<decimal>(type: money, nullable: false),
                ShoppingCartId = table.Column<string>(maxLength: 128, nullable: true),
                Status = table.Column<string>(maxLength: 64, nullable: true),
                StoreId = table.Column<string>(maxLength: 64, nullable: false),
                StoreName = table.Column<string>(maxLength: 255, nullable: true),
                SubTotal = table.Column<decimal>(type: money, nullable: false),
                SubTotalWithTax = table.Column<decimal>(type: money, nullable: false),
                SubscriptionId = table.Column<string>(maxLength: 64, nullable: true),
                SubscriptionNumber = table.Column<string>(maxLength: 64, nullable: true),
                Sum = table.Column<decimal>(type: money, nullable: false),
                TaxPercentRate = table.Column<decimal>(precision: 18, scale: 4, nullable: false),
                TaxTotal = table.Column<decimal>(type: money, nullable: false),
                Total = table.Column<decimal>(type: money, nullable: false),
            },
            constraints: table =>
            {
                // Id, up to 128 characters, is the only key; Number and OuterId are not unique,
                // and OuterId only gets a plain index below.
                table.PrimaryKey("PK_CustomerOrder", x => x.Id);
            });

        // Line items of an order. CustomerOrderId is nullable, so a line item may exist with no
        // order; CatalogId, ProductId, Sku and Name are required. The size and weight columns use
        // precision 18, scale 4 and may be null.
        migrationBuilder.CreateTable(
            name: "OrderLineItem",
            columns: table => new
            {
                Id = table.Column<string>(maxLength: 128, nullable: false),
                CancelReason = table.Column<string>(maxLength: 2048, nullable: true),
                CancelledDate = table.Column<DateTime>(nullable: true),
                CatalogId = table.Column<string>(maxLength: 64, nullable: false),
                CategoryId = table.Column<string>(maxLength: 64, nullable: true),
                Comment = table.Column<string>(maxLength: 2048, nullable: true),
                CreatedBy = table.Column<string>(maxLength: 64, nullable: true),
                CreatedDate = table.Column<DateTime>(nullable: false),
                Currency = table.Column<string>(maxLength: 3, nullable: false),
                CustomerOrderId = table.Column<string>(maxLength: 128, nullable: true),
                DiscountAmount = table.Column<decimal>(type: money, nullable: false),
                DiscountAmountWithTax = table.Column<decimal>(type: money, nullable: false),
                Fee = table.Column<decimal>(type: money, nullable: false),
                FeeWithTax = table.Column<decimal>(type: money, nullable: false),
                FulfillmentCenterId = table.Column<string>(maxLength: 64, nullable: true),
                FulfillmentCenterName = table.Column<string>(maxLength: 128, nullable: true),
                FulfillmentLocationCode = table.Column<string>(maxLength: 64, nullable: true),
                Height = table.Column<decimal>(precision: 18, scale: 4, nullable: true),
                ImageUrl = table.Column<string>(maxLength: 1028, nullable: true),
                IsCancelled = table.Column<bool>(nullable: false),
                IsConfigured = table.Column<bool>(nullable: false),
                IsDiscountAmountRounded = table.Column<bool>(nullable: false),
                IsGift = table.Column<bool>(nullable: false),
                IsReccuring = table.Column<bool>(nullable: false),
                Length = table.Column<decimal>(precision: 18, scale: 4, nullable: true),
                MeasureUnit = table.Column<string>(maxLength: 32, nullable: true),
                ModifiedBy = table.Column<string>(maxLength: 64, nullable: true),
                ModifiedDate = table.Column<DateTime>(nullable: true),
                Name = table.Column<string>(maxLength: 1024, nullable: false),
                OuterId = table.Column<string>(maxLength: 128, nullable: true),
                Price = table.Column<decimal>(type: money, nullable: false),
                PriceId = table.Column<string>(maxLength: 128, nullable: true),
                PriceWithTax = table.Column<decimal>(type: money, nullable: false),
                ProductId = table.Column<string>(maxLength: 128, nullable: false),
                ProductOuterId = table.Column<string>(maxLength: 128, nullable: true),
                ProductType = table.Column<string>(maxLength: 64, nullable: true),
                Quantity = table.Column<int>(nullable: false),
                ShippingMethodCode = table.Column<string>(maxLength: 64, nullable: true),
                Sku = table.Column<string>(maxLength: 128, nullable: false),
                Status = table.Column<string>(maxLength: 64, nullable: true),
                TaxPercentRate = table.Column<decimal>(precision: 18, scale: 4, nullable: false),
                TaxTotal = table.Column<decimal>(type: money, nullable: false),
                TaxType = table.Column<string>(maxLength: 64, nullable: true),
                VendorId = table.Column<string>(maxLength: 128, nullable: true),
                Weight = table.Column<decimal>(precision: 18, scale: 4, nullable: true),
                WeightUnit = table.Column<string>(maxLength: 32, nullable: true),
                Width = table.Column<decimal>(precision: 18, scale: 4, nullable: true),
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_OrderLineItem", x => x.Id);
                // Cascade: deleting an order deletes its line items, and a line item with a null
                // CustomerOrderId is untouched. Deleting a line item in turn cascades along every
                // key to it that cascades, and is rejected while an OrderConfigurationItem or
                // OrderFeeDetail row still points at it.
                table.ForeignKey(
                    name: "FK_OrderLineItem_CustomerOrder_CustomerOrderId",
                    column: x => x.CustomerOrderId,
                    principalTable: "CustomerOrder",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
            });

        // Configuration items of a line item. LineItemId is required, so each row belongs to
        // exactly one line item, and Price and SalePrice take the money type.
        migrationBuilder.CreateTable(
            name: "OrderConfigurationItem",
            columns: table => new
            {
                Id = table.Column<string>(maxLength: 128, nullable: false),
                CatalogId = table.Column<string>(maxLength: 128, nullable: true),
                CategoryId = table.Column<string>(maxLength: 128, nullable: true),
                CreatedBy = table.Column<string>(maxLength: 64, nullable: true),
                CreatedDate = table.Column<DateTime>(nullable: false),
                CustomText = table.Column<string>(maxLength: 255, nullable: true),
                ImageUrl = table.Column<string>(maxLength: 1028, nullable: true),
                LineItemId = table.Column<string>(maxLength: 128, nullable: false),
                ModifiedBy = table.Column<string>(maxLength: 64, nullable: true),
                ModifiedDate = table.Column<DateTime>(nullable: true),
                Name = table.Column<string>(maxLength: 1024, nullable: true),
                Price = table.Column<decimal>(type: money, nullable: false),
                ProductId = table.Column<string>(maxLength: 128, nullable: true),
                Quantity = table.Column<int>(nullable: false),
                SalePrice = table.Column<decimal>(type: money, nullable: false),
                SectionId = table.Column<string>(maxLength: 128, nullable: true),
                Sku = table.Column<string>(maxLength: 128, nullable: true),
                Type = table.Column<string>(maxLength: 64, nullable: false),
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_OrderConfigurationItem", x => x.Id);
                // No onDelete is given, so the key gets EF's default of NoAction: a line item
                // cannot be deleted while configuration items name it, and those items must be
                // removed first. The same holds for an order whose cascade would reach such a line
                // item.
                table.ForeignKey(
                    name: "FK_OrderConfigurationItem_OrderLineItem_LineItemId",
                    column: x => x.LineItemId,
                    principalTable: "OrderLineItem",
                    principalColumn: "Id");
            });

        // Files of a configuration item: Url is required and up to 2083 characters, and Size is
        // stored as a 64-bit integer.
        migrationBuilder.CreateTable(
            name: "OrderConfigurationItemFile",
            columns: table => new
            {
                Id = table.Column<string>(maxLength: 128, nullable: false),
                ConfigurationItemId = table.Column<string>(maxLength: 128, nullable: false),
                ContentType = table.Column<string>(maxLength: 128, nullable: true),
                CreatedBy = table.Column<string>(maxLength: 64, nullable: true),
                CreatedDate = table.Column<DateTime>(nullable: false),
                ModifiedBy = table.Column<string>(maxLength: 64, nullable: true),
                ModifiedDate = table.Column<DateTime>(nullable: true),
                Name = table.Column<string>(maxLength: 1024, nullable: true),
                Size = table.Column<long>(nullable: false),
                Url = table.Column<string>(maxLength: 2083, nullable: false),
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_OrderConfigurationItemFile", x => x.Id);
                // At 72 characters this is the longest name in the schema, so it goes through
                // Name: a limit of 64 gives its first 63 characters plus "~", while a limit of 128
                // keeps it whole. Cascade: removing a configuration item removes its files.
                table.ForeignKey(
                    name: Name("FK_OrderConfigurationItemFile_OrderConfigurationItem_ConfigurationItemId"),
                    column: x => x.ConfigurationItemId,
                    principalTable: "OrderConfigurationItem",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
            });

        // Shipments. CustomerOrderId is required here, unlike on most child tables, so every
        // shipment belongs to an order. The table is created before OrderPaymentIn, OrderAddress
        // and the other tables that point at it. TrackingUrl has no length, so its size is left to
        // the provider's default string type.
        migrationBuilder.CreateTable(
            name: "OrderShipment",
            columns: table => new
            {
                Id = table.Column<string>(maxLength: 128, nullable: false),
                CancelReason = table.Column<string>(maxLength: 2048, nullable: true),
                CancelledDate = table.Column<DateTime>(nullable: true),
                CancelledState = table.Column<string>(maxLength: 32, nullable: true),
                Comment = table.Column<string>(maxLength: 2048, nullable: true),
                CreatedBy = table.Column<string>(maxLength: 64, nullable: true),
                CreatedDate = table.Column<DateTime>(nullable: false),
                Currency = table.Column<string>(maxLength: 3, nullable: false),
                CustomerOrderId = table.Column<string>(maxLength: 128, nullable: false),
                DeliveryDate = table.Column<DateTime>(nullable: true),
                DiscountAmount = table.Column<decimal>(type: money, nullable: false),
                DiscountAmountWithTax = table.Column<decimal>(type: money, nullable: false),
                EmployeeId = table.Column<string>(maxLength: 64, nullable: true),
                EmployeeName = table.Column<string>(maxLength: 255, nullable: true),
                Fee = table.Column<decimal>(type: money, nullable: false),
                FeeWithTax = table.Column<decimal>(type: money, nullable: false),
                FulfillmentCenterId = table.Column<string>(maxLength: 64, nullable: true),
                FulfillmentCenterName = table.Column<string>(maxLength: 255, nullable: true),
                Height = table.Column<decimal>(precision: 18, scale: 4, nullable: true),
                IsApproved = table.Column<bool>(nullable: false),
                IsCancelled = table.Column<bool>(nullable: false),
                Length = table.Column<decimal>(precision: 18, scale: 4, nullable: true),
                MeasureUnit = table.Column<string>(maxLength: 32, nullable: true),
                ModifiedBy = table.Column<string>(maxLength: 64, nullable: true),
                ModifiedDate = table.Column<DateTime>(nullable: true),
                Number = table.Column<string>(maxLength: 64, nullable: false),
                OrganizationId = table.Column<string>(maxLength: 64, nullable: true),
                OrganizationName = table.Column<string>(maxLength: 255, nullable: true),
                OuterId = table.Column<string>(maxLength: 128, nullable: true),
                ParentOperationId = table.Column<string>(maxLength: 128, nullable: true),
                PickupLocationId = table.Column<string>(maxLength: 128, nullable: true),
                Price = table.Column<decimal>(type: money, nullable: false),
                PriceWithTax = table.Column<decimal>(type: money, nullable: false),
                ShipmentMethodCode = table.Column<string>(maxLength: 64, nullable: true),
                ShipmentMethodOption = table.Column<string>(maxLength: 64, nullable: true),
                Status = table.Column<string>(maxLength: 64, nullable: true),
                Sum = table.Column<decimal>(type: money, nullable: false),
                TaxPercentRate = table.Column<decimal>(precision: 18, scale: 4, nullable: false),
                TaxTotal = table.Column<decimal>(type: money, nullable: false),
                TaxType = table.Column<string>(maxLength: 64, nullable: true),
                Total = table.Column<decimal>(type: money, nullable: false),
                TotalWithTax = table.Column<decimal>(type: money, nullable: false),
                TrackingNumber = table.Column<string>(maxLength: 128, nullable: true),
                TrackingUrl = table.Column<string>(nullable: true),
                VendorId = table.Column<string>(maxLength: 64, nullable: true),
                VolumetricWeight = table.Column<decimal>(precision: 18, scale: 4, nullable: true),
                Weight = table.Column<decimal>(precision: 18, scale: 4, nullable: true),
                WeightUnit = table.Column<string>(maxLength: 32, nullable: true),
                Width = table.Column<decimal>(precision: 18, scale: 4, nullable: true),
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_OrderShipment", x => x.Id);
                // Cascade: deleting an order deletes its shipments. A shipment deleted on its own
                // takes its packages, items, addresses, discounts, tax details and dynamic values
                // with it, but is rejected while an OrderPaymentIn or OrderFeeDetail row still
                // names it.
                table.ForeignKey(
                    name: "FK_OrderShipment_CustomerOrder_CustomerOrderId",
                    column: x => x.CustomerOrderId,
                    principalTable: "CustomerOrder",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
            });

        // Incoming payments. CustomerId is required, while CustomerOrderId and ShipmentId are
        // optional, so a payment may stand apart from any order or shipment. The table is created
        // after OrderShipment, which its ShipmentId key needs.
        migrationBuilder.CreateTable(
            name: "OrderPaymentIn",
            columns: table => new
            {
                Id = table.Column<string>(maxLength: 128, nullable: false),
                AuthorizedDate = table.Column<DateTime>(nullable: true),
                CancelReason = table.Column<string>(maxLength: 2048, nullable: true),
                CancelledDate = table.Column<DateTime>(nullable: true),
                CancelledState = table.Column<string>(maxLength: 32, nullable: true),
                CapturedDate = table.Column<DateTime>(nullable: true),
                Comment = table.Column<string>(maxLength: 2048, nullable: true),
                CreatedBy = table.Column<string>(maxLength: 64, nullable: true),
                CreatedDate = table.Column<DateTime>(nullable: false),
                Currency = table.Column<string>(maxLength: 3, nullable: false),
                CustomerId = table.Column<string>(maxLength: 64, nullable: false),
                CustomerName = table.Column<string>(maxLength: 255, nullable: true),
                CustomerOrderId = table.Column<string>(maxLength: 128, nullable: true),
                DiscountAmount = table.Column<decimal>(type: money, nullable: false),
                DiscountAmountWithTax = table.Column<decimal>(type: money, nullable: false),
                GatewayCode = table.Column<string>(maxLength: 64, nullable: true),
                IncomingDate = table.Column<DateTime>(nullable: true),
                IsApproved = table.Column<bool>(nullable: false),
                IsCancelled = table.Column<bool>(nullable: false),
                ModifiedBy = table.Column<string>(maxLength: 64, nullable: true),
                ModifiedDate = table.Column<DateTime>(nullable: true),
                Number = table.Column<string>(maxLength: 64, nullable: false),
                OrganizationId = table.Column<string>(maxLength: 64, nullable: true),
                OrganizationName = table.Column<string>(maxLength: 255, nullable: true),
                OuterId = table.Column<string>(maxLength: 128, nullable: true),
                ParentOperationId = table.Column<string>(maxLength: 128, nullable: true),
                Price = table.Column<decimal>(type: money, nullable: false),
                PriceWithTax = table.Column<decimal>(type: money, nullable: false),
                Purpose = table.Column<string>(maxLength: 1024, nullable: true),
                ShipmentId = table.Column<string>(maxLength: 128, nullable: true),
                Status = table.Column<string>(maxLength: 64, nullable: true),
                Sum = table.Column<decimal>(type: money, nullable: false),
                TaxPercentRate = table.Column<decimal>(precision: 18, scale: 4, nullable: false),
                TaxTotal = table.Column<decimal>(type: money, nullable: false),
                TaxType = table.Column<string>(maxLength: 64, nullable: true),
                Total = table.Column<decimal>(type: money, nullable: false),
                TotalWithTax = table.Column<decimal>(type: money, nullable: false),
                VendorId = table.Column<string>(maxLength: 64, nullable: true),
                VoidedDate = table.Column<DateTime>(nullable: true),
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_OrderPaymentIn", x => x.Id);
                // Cascade: deleting an order deletes its payments. A payment's own dependents then
                // follow the action of each key that points at the payment, so fee details block
                // the delete, while addresses, captures, refunds and gateway transactions are
                // removed.
                table.ForeignKey(
                    name: "FK_OrderPaymentIn_CustomerOrder_CustomerOrderId",
                    column: x => x.CustomerOrderId,
                    principalTable: "CustomerOrder",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
                // Restrict: a shipment cannot be deleted while a payment names it in ShipmentId;
                // clear ShipmentId or delete the payment first.
                table.ForeignKey(
                    name: "FK_OrderPaymentIn_OrderShipment_ShipmentId",
                    column: x => x.ShipmentId,
                    principalTable: "OrderShipment",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Restrict);
            });

        // Addresses. Each row may belong to an order, a payment and a shipment through three
        // optional keys. City and CountryName are required, and CountryCode holds at most 3
        // characters.
        migrationBuilder.CreateTable(
            name: "OrderAddress",
            columns: table => new
            {
                Id = table.Column<string>(maxLength: 128, nullable: false),
                AddressType = table.Column<string>(maxLength: 64, nullable: true),
                City = table.Column<string>(maxLength: 128, nullable: false),
                CountryCode = table.Column<string>(maxLength: 3, nullable: true),
                CountryName = table.Column<string>(maxLength: 128, nullable: false),
                CustomerOrderId = table.Column<string>(maxLength: 128, nullable: true),
                Description = table.Column<string>(maxLength: 128, nullable: true),
                Email = table.Column<string>(maxLength: 256, nullable: true),
                FirstName = table.Column<string>(maxLength: 128, nullable: true),
                LastName = table.Column<string>(maxLength: 128, nullable: true),
                Line1 = table.Column<string>(maxLength: 2048, nullable: true),
                Line2 = table.Column<string>(maxLength: 2048, nullable: true),
                MiddleName = table.Column<string>(maxLength: 128, nullable: true),
                Name = table.Column<string>(maxLength: 2048, nullable: true),
                Organization = table.Column<string>(maxLength: 512, nullable: true),
                OuterId = table.Column<string>(maxLength: 128, nullable: true),
                PaymentInId = table.Column<string>(maxLength: 128, nullable: true),
                Phone = table.Column<string>(maxLength: 64, nullable: true),
                PostalCode = table.Column<string>(maxLength: 64, nullable: true),
                RegionId = table.Column<string>(maxLength: 128, nullable: true),
                RegionName = table.Column<string>(maxLength: 128, nullable: true),
                ShipmentId = table.Column<string>(maxLength: 128, nullable: true),
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_OrderAddress", x => x.Id);
                // This key and the two that follow all cascade, so deleting the order, payment or
                // shipment that an address names deletes the address.
                table.ForeignKey(
                    name: "FK_OrderAddress_CustomerOrder_CustomerOrderId",
                    column: x => x.CustomerOrderId,
                    principalTable: "CustomerOrder",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
                table.ForeignKey(
                    name: "FK_OrderAddress_OrderPaymentIn_PaymentInId",
                    column: x => x.PaymentInId,
                    principalTable: "OrderPaymentIn",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
                table.ForeignKey(
                    name: "FK_OrderAddress_OrderShipment_ShipmentId",
                    column: x => x.ShipmentId,
                    principalTable: "OrderShipment",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
            });

        // Captures of a payment. TransactionId and Number are required, while CustomerOrderId and
        // PaymentId are optional. A unique index below covers the pair (TransactionId,
        // CustomerOrderId).
        migrationBuilder.CreateTable(
            name: "OrderCapture",
            columns: table => new
            {
                Id = table.Column<string>(maxLength: 128, nullable: false),
                Amount = table.Column<decimal>(type: money, nullable: false),
                CancelReason = table.Column<string>(maxLength: 2048, nullable: true),
                CancelledDate = table.Column<DateTime>(nullable: true),
                CancelledState = table.Column<string>(maxLength: 32, nullable: true),
                CloseTransaction = table.Column<bool>(nullable: false),
                Comment = table.Column<string>(maxLength: 2048, nullable: true),
                CreatedBy = table.Column<string>(maxLength: 64, nullable: true),
                CreatedDate = table.Column<DateTime>(nullable: false),
                Currency = table.Column<string>(maxLength: 3, nullable: false),
                CustomerOrderId = table.Column<string>(maxLength: 128, nullable: true),
                IsApproved = table.Column<bool>(nullable: false),
                IsCancelled = table.Column<bool>(nullable: false),
                ModifiedBy = table.Column<string>(maxLength: 64, nullable: true),
                ModifiedDate = table.Column<DateTime>(nullable: true),
                Number = table.Column<string>(maxLength: 64, nullable: false),
                OuterId = table.Column<string>(maxLength: 128, nullable: true),
                ParentOperationId = table.Column<string>(maxLength: 128, nullable: true),
                PaymentId = table.Column<string>(maxLength: 128, nullable: true),
                Status = table.Column<string>(maxLength: 64, nullable: true),
                Sum = table.Column<decimal>(type: money, nullable: false),
                TransactionId = table.Column<string>(maxLength: 128, nullable: false),
                VendorId = table.Column<string>(maxLength: 256, nullable: true),
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_OrderCapture", x => x.Id);
                // No onDelete, so the key gets EF's default of NoAction: the database does not
                // remove captures when their order goes, and rejects the delete if a capture would
                // be left pointing at that order.
                table.ForeignKey(
                    name: "FK_OrderCapture_CustomerOrder_CustomerOrderId",
                    column: x => x.CustomerOrderId,
                    principalTable: "CustomerOrder",
                    principalColumn: "Id");
                // Cascade: deleting a payment deletes its captures.
                table.ForeignKey(
                    name: "FK_OrderCapture_OrderPaymentIn_PaymentId",
                    column: x => x.PaymentId,
                    principalTable: "OrderPaymentIn",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
            });

        // Line-level quantities of a capture; both CaptureId and LineItemId are required.
        migrationBuilder.CreateTable(
            name: "OrderCaptureItem",
            columns: table => new
            {
                Id = table.Column<string>(maxLength: 128, nullable: false),
                CaptureId = table.Column<string>(maxLength: 128, nullable: false),
                CreatedBy = table.Column<string>(maxLength: 64, nullable: true),
                CreatedDate = table.Column<DateTime>(nullable: false),
                LineItemId = table.Column<string>(maxLength: 128, nullable: false),
                ModifiedBy = table.Column<string>(maxLength: 64, nullable: true),
                ModifiedDate = table.Column<DateTime>(nullable: true),
                OuterId = table.Column<string>(maxLength: 128, nullable: true),
                Quantity = table.Column<int>(nullable: false),
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_OrderCaptureItem", x => x.Id);
                // Restrict: a capture cannot be deleted while it has items. A cascade from the
                // payment that reaches the capture is rejected the same way until the items are
                // removed.
                table.ForeignKey(
                    name: "FK_OrderCaptureItem_OrderCapture_CaptureId",
                    column: x => x.CaptureId,
                    principalTable: "OrderCapture",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Restrict);
                // Cascade: deleting a line item deletes the capture items that name it.
                table.ForeignKey(
                    name: "FK_OrderCaptureItem_OrderLineItem_LineItemId",
                    column: x => x.LineItemId,
                    principalTable: "OrderLineItem",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
            });

        // Discounts. Four optional keys let a row belong to an order, a line item, a payment or a
        // shipment, and all four cascade, so removing any of those owners removes its discounts.
        // Currency is required, and the amounts take the money type.
        migrationBuilder.CreateTable(
            name: "OrderDiscount",
            columns: table => new
            {
                Id = table.Column<string>(maxLength: 128, nullable: false),
                CouponCode = table.Column<string>(maxLength: 64, nullable: true),
                CouponInvalidDescription = table.Column<string>(maxLength: 1024, nullable: true),
                Currency = table.Column<string>(maxLength: 3, nullable: false),
                CustomerOrderId = table.Column<string>(maxLength: 128, nullable: true),
                DiscountAmount = table.Column<decimal>(type: money, nullable: false),
                DiscountAmountWithTax = table.Column<decimal>(type: money, nullable: false),
                LineItemId = table.Column<string>(maxLength: 128, nullable: true),
                PaymentInId = table.Column<string>(maxLength: 128, nullable: true),
                PromotionDescription = table.Column<string>(maxLength: 1024, nullable: true),
                PromotionId = table.Column<string>(maxLength: 64, nullable: true),
                PromotionName = table.Column<string>(maxLength: 128, nullable: true),
                ShipmentId = table.Column<string>(maxLength: 128, nullable: true),
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_OrderDiscount", x => x.Id);
                table.ForeignKey(
                    name: "FK_OrderDiscount_CustomerOrder_CustomerOrderId",
                    column: x => x.CustomerOrderId,
                    principalTable: "CustomerOrder",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
                table.ForeignKey(
                    name: "FK_OrderDiscount_OrderLineItem_LineItemId",
                    column: x => x.LineItemId,
                    principalTable: "OrderLineItem",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
                table.ForeignKey(
                    name: "FK_OrderDiscount_OrderPaymentIn_PaymentInId",
                    column: x => x.PaymentInId,
                    principalTable: "OrderPaymentIn",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
                table.ForeignKey(
                    name: "FK_OrderDiscount_OrderShipment_ShipmentId",
                    column: x => x.ShipmentId,
                    principalTable: "OrderShipment",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
            });

        // Fee details, attached like discounts through four optional keys. Only the order key
        // cascades; the other three restrict. Description has no length limit, and Currency here
        // is optional and up to 128 characters long.
        migrationBuilder.CreateTable(
            name: "OrderFeeDetail",
            columns: table => new
            {
                Id = table.Column<string>(maxLength: 128, nullable: false),
                Amount = table.Column<decimal>(type: money, nullable: false),
                Currency = table.Column<string>(maxLength: 128, nullable: true),
                CustomerOrderId = table.Column<string>(maxLength: 128, nullable: true),
                Description = table.Column<string>(nullable: true),
                FeeId = table.Column<string>(maxLength: 128, nullable: true),
                LineItemId = table.Column<string>(maxLength: 128, nullable: true),
                PaymentInId = table.Column<string>(maxLength: 128, nullable: true),
                ShipmentId = table.Column<string>(maxLength: 128, nullable: true),
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_OrderFeeDetail", x => x.Id);
                // Cascade: deleting an order deletes the fee details that name it directly.
                table.ForeignKey(
                    name: "FK_OrderFeeDetail_CustomerOrder_CustomerOrderId",
                    column: x => x.CustomerOrderId,
                    principalTable: "CustomerOrder",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
                // Restrict, like the payment and shipment keys after it: a line item, payment or
                // shipment that has fee details cannot be deleted until those rows are removed or
                // their key is cleared.
                table.ForeignKey(
                    name: "FK_OrderFeeDetail_OrderLineItem_LineItemId",
                    column: x => x.LineItemId,
                    principalTable: "OrderLineItem",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                    name: "FK_OrderFeeDetail_OrderPaymentIn_PaymentInId",
                    column: x => x.PaymentInId,
                    principalTable: "OrderPaymentIn",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                    name: "FK_OrderFeeDetail_OrderShipment_ShipmentId",
                    column: x => x.ShipmentId,
                    principalTable: "OrderShipment",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Restrict);
            });

        // Gateway transactions of a payment. PaymentInId is required, RequestData and ResponseData
        // have no length limit, and ProcessAttemptCount is a required integer.
        migrationBuilder.CreateTable(
            name: "OrderPaymentGatewayTransaction",
            columns: table => new
            {
                Id = table.Column<string>(maxLength: 128, nullable: false),
                Amount = table.Column<decimal>(type: money, nullable: false),
                CreatedBy = table.Column<string>(maxLength: 64, nullable: true),
                CreatedDate = table.Column<DateTime>(nullable: false),
                Currency = table.Column<string>(maxLength: 3, nullable: true),
                GatewayIpAddress = table.Column<string>(maxLength: 128, nullable: true),
                IsProcessed = table.Column<bool>(nullable: false),
                ModifiedBy = table.Column<string>(maxLength: 64, nullable: true),
                ModifiedDate = table.Column<DateTime>(nullable: true),
                Note = table.Column<string>(maxLength: 2048, nullable: true),
                PaymentInId = table.Column<string>(maxLength: 128, nullable: false),
                ProcessAttemptCount = table.Column<int>(nullable: false),
                ProcessError = table.Column<string>(maxLength: 2048, nullable: true),
                ProcessedDate = table.Column<DateTime>(nullable: true),
                RequestData = table.Column<string>(nullable: true),
                ResponseCode = table.Column<string>(maxLength: 64, nullable: true),
                ResponseData = table.Column<string>(nullable: true),
                Status = table.Column<string>(maxLength: 64, nullable: true),
                Type = table.Column<string>(maxLength: 64, nullable: true),
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_OrderPaymentGatewayTransaction", x => x.Id);
                // Cascade: a payment's gateway transactions are deleted along with the payment.
                table.ForeignKey(
                    name: "FK_OrderPaymentGatewayTransaction_OrderPaymentIn_PaymentInId",
                    column: x => x.PaymentInId,
                    principalTable: "OrderPaymentIn",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
            });

        // Refunds, with the same core columns as OrderCapture plus reason columns of unlimited
        // length. TransactionId is required, and a unique index below covers it together with
        // CustomerOrderId.
        migrationBuilder.CreateTable(
            name: "OrderRefund",
            columns: table => new
            {
                Id = table.Column<string>(maxLength: 128, nullable: false),
                Amount = table.Column<decimal>(type: money, nullable: false),
                CancelReason = table.Column<string>(maxLength: 2048, nullable: true),
                CancelledDate = table.Column<DateTime>(nullable: true),
                CancelledState = table.Column<string>(maxLength: 32, nullable: true),
                Comment = table.Column<string>(maxLength: 2048, nullable: true),
                CreatedBy = table.Column<string>(maxLength: 64, nullable: true),
                CreatedDate = table.Column<DateTime>(nullable: false),
                Currency = table.Column<string>(maxLength: 3, nullable: false),
                CustomerOrderId = table.Column<string>(maxLength: 128, nullable: true),
                IsApproved = table.Column<bool>(nullable: false),
                IsCancelled = table.Column<bool>(nullable: false),
                ModifiedBy = table.Column<string>(maxLength: 64, nullable: true),
                ModifiedDate = table.Column<DateTime>(nullable: true),
                Number = table.Column<string>(maxLength: 64, nullable: false),
                OuterId = table.Column<string>(maxLength: 128, nullable: true),
                ParentOperationId = table.Column<string>(maxLength: 128, nullable: true),
                PaymentId = table.Column<string>(maxLength: 128, nullable: true),
                ReasonCode = table.Column<string>(nullable: true),
                ReasonMessage = table.Column<string>(nullable: true),
                RejectReasonMessage = table.Column<string>(nullable: true),
                Status = table.Column<string>(maxLength: 64, nullable: true),
                Sum = table.Column<decimal>(type: money, nullable: false),
                TransactionId = table.Column<string>(maxLength: 128, nullable: false),
                VendorId = table.Column<string>(maxLength: 256, nullable: true),
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_OrderRefund", x => x.Id);
                // NoAction by default: deleting an order is rejected while a refund would be left
                // pointing at it.
                table.ForeignKey(
                    name: "FK_OrderRefund_CustomerOrder_CustomerOrderId",
                    column: x => x.CustomerOrderId,
                    principalTable: "CustomerOrder",
                    principalColumn: "Id");
                // Cascade: deleting a payment deletes its refunds, and that delete is in turn
                // rejected while those refunds still have refund items.
                table.ForeignKey(
                    name: "FK_OrderRefund_OrderPaymentIn_PaymentId",
                    column: x => x.PaymentId,
                    principalTable: "OrderPaymentIn",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
            });

        // Dynamic property values, one row per value. ValueType is required, while the typed value
        // columns are all optional, and DecimalValue keeps 5 decimal places rather than the 4 used
        // elsewhere. A value names its owner through up to six optional keys, or through
        // ObjectType and ObjectId, which have no foreign key.
        migrationBuilder.CreateTable(
            name: "OrderDynamicPropertyObjectValue",
            columns: table => new
            {
                Id = table.Column<string>(maxLength: 128, nullable: false),
                BooleanValue = table.Column<bool>(nullable: true),
                CaptureId = table.Column<string>(maxLength: 128, nullable: true),
                CreatedBy = table.Column<string>(maxLength: 64, nullable: true),
                CreatedDate = table.Column<DateTime>(nullable: false),
                CustomerOrderId = table.Column<string>(maxLength: 128, nullable: true),
                DateTimeValue = table.Column<DateTime>(nullable: true),
                DecimalValue = table.Column<decimal>(precision: 18, scale: 5, nullable: true),
                DictionaryItemId = table.Column<string>(maxLength: 128, nullable: true),
                IntegerValue = table.Column<int>(nullable: true),
                LineItemId = table.Column<string>(maxLength: 128, nullable: true),
                Locale = table.Column<string>(maxLength: 64, nullable: true),
                LongTextValue = table.Column<string>(nullable: true),
                ModifiedBy = table.Column<string>(maxLength: 64, nullable: true),
                ModifiedDate = table.Column<DateTime>(nullable: true),
                ObjectId = table.Column<string>(maxLength: 128, nullable: true),
                ObjectType = table.Column<string>(maxLength: 256, nullable: true),
                PaymentInId = table.Column<string>(maxLength: 128, nullable: true),
                PropertyId = table.Column<string>(maxLength: 128, nullable: true),
                PropertyName = table.Column<string>(maxLength: 256, nullable: true),
                RefundId = table.Column<string>(maxLength: 128, nullable: true),
                ShipmentId = table.Column<string>(maxLength: 128, nullable: true),
                ShortTextValue = table.Column<string>(maxLength: 512, nullable: true),
                ValueType = table.Column<string>(maxLength: 64, nullable: false),
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_OrderDynamicPropertyObjectValue", x => x.Id);
                // No onDelete, so the key gets EF's default of NoAction: a capture cannot be
                // deleted while dynamic values name it. Every other owner key of this table
                // cascades.
                table.ForeignKey(
                    name: "FK_OrderDynamicPropertyObjectValue_OrderCapture_CaptureId",
                    column: x => x.CaptureId,
                    principalTable: "OrderCapture",
                    principalColumn: "Id");
                // At 64 characters, this name passes Name unchanged at any limit of 64 or more. A
                // limit of 63 would cut it to 62 characters plus "~".
                table.ForeignKey(
                    name: Name("FK_OrderDynamicPropertyObjectValue_CustomerOrder_CustomerOrderId"),
                    column: x => x.CustomerOrderId,
                    principalTable: "CustomerOrder",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
                table.ForeignKey(
                    name: "FK_OrderDynamicPropertyObjectValue_OrderLineItem_LineItemId",
                    column: x => x.LineItemId,
                    principalTable: "OrderLineItem",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
                table.ForeignKey(
                    name: "FK_OrderDynamicPropertyObjectValue_OrderPaymentIn_PaymentInId",
                    column: x => x.PaymentInId,
                    principalTable: "OrderPaymentIn",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
                table.ForeignKey(
                    name: "FK_OrderDynamicPropertyObjectValue_OrderRefund_RefundId",
                    column: x => x.RefundId,
                    principalTable: "OrderRefund",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
                table.ForeignKey(
                    name: "FK_OrderDynamicPropertyObjectValue_OrderShipment_ShipmentId",
                    column: x => x.ShipmentId,
                    principalTable: "OrderShipment",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
            });

        // Refunded quantities per line item; LineItemId and RefundId are both required.
        migrationBuilder.CreateTable(
            name: "OrderRefundItem",
            columns: table => new
            {
                Id = table.Column<string>(maxLength: 128, nullable: false),
                CreatedBy = table.Column<string>(maxLength: 64, nullable: true),
                CreatedDate = table.Column<DateTime>(nullable: false),
                LineItemId = table.Column<string>(maxLength: 128, nullable: false),
                ModifiedBy = table.Column<string>(maxLength: 64, nullable: true),
                ModifiedDate = table.Column<DateTime>(nullable: true),
                OuterId = table.Column<string>(maxLength: 128, nullable: true),
                Quantity = table.Column<int>(nullable: false),
                RefundId = table.Column<string>(maxLength: 128, nullable: false),
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_OrderRefundItem", x => x.Id);
                // Cascade: deleting a line item deletes the refund items that name it.
                table.ForeignKey(
                    name: "FK_OrderRefundItem_OrderLineItem_LineItemId",
                    column: x => x.LineItemId,
                    principalTable: "OrderLineItem",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
                // Restrict: a refund that has items cannot be deleted until those items are
                // removed, in contrast to the line-item key above, which cascades.
                table.ForeignKey(
                    name: "FK_OrderRefundItem_OrderRefund_RefundId",
                    column: x => x.RefundId,
                    principalTable: "OrderRefund",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Restrict);
            });

        // Packages of a shipment. ShipmentId is required, and the size and weight columns use
        // precision 18, scale 4.
        migrationBuilder.CreateTable(
            name: "OrderShipmentPackage",
            columns: table => new
            {
                Id = table.Column<string>(maxLength: 128, nullable: false),
                BarCode = table.Column<string>(maxLength: 128, nullable: true),
                CreatedBy = table.Column<string>(maxLength: 64, nullable: true),
                CreatedDate = table.Column<DateTime>(nullable: false),
                Height = table.Column<decimal>(precision: 18, scale: 4, nullable: true),
                Length = table.Column<decimal>(precision: 18, scale: 4, nullable: true),
                MeasureUnit = table.Column<string>(maxLength: 32, nullable: true),
                ModifiedBy = table.Column<string>(maxLength: 64, nullable: true),
                ModifiedDate = table.Column<DateTime>(nullable: true),
                PackageType = table.Column<string>(maxLength: 64, nullable: true),
                ShipmentId = table.Column<string>(maxLength: 128, nullable: false),
                Weight = table.Column<decimal>(precision: 18, scale: 4, nullable: true),
                WeightUnit = table.Column<string>(maxLength: 32, nullable: true),
                Width = table.Column<decimal>(precision: 18, scale: 4, nullable: true),
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_OrderShipmentPackage", x => x.Id);
                // Cascade: deleting a shipment deletes its packages.
                table.ForeignKey(
                    name: "FK_OrderShipmentPackage_OrderShipment_ShipmentId",
                    column: x => x.ShipmentId,
                    principalTable: "OrderShipment",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
            });

        // Shipped quantities. Each item names a line item and a shipment, and may name a package,
        // so the table is created after OrderShipmentPackage, which that optional key needs.
        migrationBuilder.CreateTable(
            name: "OrderShipmentItem",
            columns: table => new
            {
                Id = table.Column<string>(maxLength: 128, nullable: false),
                BarCode = table.Column<string>(maxLength: 128, nullable: true),
                CreatedBy = table.Column<string>(maxLength: 64, nullable: true),
                CreatedDate = table.Column<DateTime>(nullable: false),
                LineItemId = table.Column<string>(maxLength: 128, nullable: false),
                ModifiedBy = table.Column<string>(maxLength: 64, nullable: true),
                ModifiedDate = table.Column<DateTime>(nullable: true),
                OuterId = table.Column<string>(maxLength: 128, nullable: true),
                Quantity = table.Column<int>(nullable: false),
                ShipmentId = table.Column<string>(maxLength: 128, nullable: false),
                ShipmentPackageId = table.Column<string>(maxLength: 128, nullable: true),
                Status = table.Column<string>(maxLength: 128, nullable: true),
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_OrderShipmentItem", x => x.Id);
                table.ForeignKey(
                    name: "FK_OrderShipmentItem_OrderLineItem_LineItemId",
                    column: x => x.LineItemId,
                    principalTable: "OrderLineItem",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
                // Cascade: deleting a package deletes the shipment items in it rather than
                // clearing their ShipmentPackageId.
                table.ForeignKey(
                    name: "FK_OrderShipmentItem_OrderShipmentPackage_ShipmentPackageId",
                    column: x => x.ShipmentPackageId,
                    principalTable: "OrderShipmentPackage",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
                // Cascade: deleting a shipment deletes its items directly, as well as through the
                // packages it cascades to.
                table.ForeignKey(
                    name: "FK_OrderShipmentItem_OrderShipment_ShipmentId",
                    column: x => x.ShipmentId,
                    principalTable: "OrderShipment",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
            });

        // Tax details, linked like discounts through four optional keys that all cascade. Rate
        // keeps two decimal places, while Amount takes the money type.
        migrationBuilder.CreateTable(
            name: "OrderTaxDetail",
            columns: table => new
            {
                Id = table.Column<string>(maxLength: 128, nullable: false),
                Amount = table.Column<decimal>(type: money, nullable: false),
                CustomerOrderId = table.Column<string>(maxLength: 128, nullable: true),
                LineItemId = table.Column<string>(maxLength: 128, nullable: true),
                Name = table.Column<string>(maxLength: 1024, nullable: true),
                PaymentInId = table.Column<string>(maxLength: 128, nullable: true),
                Rate = table.Column<decimal>(precision: 18, scale: 2, nullable: false),
                ShipmentId = table.Column<string>(maxLength: 128, nullable: true),
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_OrderTaxDetail", x => x.Id);
                table.ForeignKey(
                    name: "FK_OrderTaxDetail_CustomerOrder_CustomerOrderId",
                    column: x => x.CustomerOrderId,
                    principalTable: "CustomerOrder",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
                table.ForeignKey(
                    name: "FK_OrderTaxDetail_OrderLineItem_LineItemId",
                    column: x => x.LineItemId,
                    principalTable: "OrderLineItem",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
                table.ForeignKey(
                    name: "FK_OrderTaxDetail_OrderPaymentIn_PaymentInId",
                    column: x => x.PaymentInId,
                    principalTable: "OrderPaymentIn",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
                table.ForeignKey(
                    name: "FK_OrderTaxDetail_OrderShipment_ShipmentId",
                    column: x => x.ShipmentId,
                    principalTable: "OrderShipment",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
            });

        // Indexes are created only after every table exists. The three OuterId indexes, on
        // CustomerOrder, OrderPaymentIn and OrderShipment, are plain and non-unique, so duplicate
        // OuterId values are allowed.
        migrationBuilder.CreateIndex(
            name: "IX_CustomerOrder_OuterId",
            table: "CustomerOrder",
            column: "OuterId");

        // From here on, most indexes sit on a single foreign key column and are named IX_ followed
        // by the table and the column, so finding the children of an order, payment or shipment
        // need not scan the child table.
        migrationBuilder.CreateIndex(
            name: "IX_OrderAddress_CustomerOrderId",
            table: "OrderAddress",
            column: "CustomerOrderId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderAddress_PaymentInId",
            table: "OrderAddress",
            column: "PaymentInId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderAddress_ShipmentId",
            table: "OrderAddress",
            column: "ShipmentId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderCapture_CustomerOrderId",
            table: "OrderCapture",
            column: "CustomerOrderId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderCapture_PaymentId",
            table: "OrderCapture",
            column: "PaymentId");

        // Unique over (TransactionId, CustomerOrderId) for the rows that uniqueFilter admits. With
        // the SQL Server filter "[CustomerOrderId] IS NOT NULL", rows with a null order key are
        // left out, so several captures with no order may share a TransactionId. A null filter
        // covers every row, and whether nulls then collide depends on the provider.
        migrationBuilder.CreateIndex(
            name: "IX_OrderCapture_TransactionId_CustomerOrderId",
            table: "OrderCapture",
            columns: new[] { "TransactionId", "CustomerOrderId" },
            unique: true,
            filter: uniqueFilter);

        // Capture items are indexed by both keys, CaptureId here and LineItemId next.
        migrationBuilder.CreateIndex(
            name: "IX_OrderCaptureItem_CaptureId",
            table: "OrderCaptureItem",
            column: "CaptureId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderCaptureItem_LineItemId",
            table: "OrderCaptureItem",
            column: "LineItemId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderConfigurationItem_LineItemId",
            table: "OrderConfigurationItem",
            column: "LineItemId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderConfigurationItemFile_ConfigurationItemId",
            table: "OrderConfigurationItemFile",
            column: "ConfigurationItemId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderDiscount_CustomerOrderId",
            table: "OrderDiscount",
            column: "CustomerOrderId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderDiscount_LineItemId",
            table: "OrderDiscount",
            column: "LineItemId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderDiscount_PaymentInId",
            table: "OrderDiscount",
            column: "PaymentInId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderDiscount_ShipmentId",
            table: "OrderDiscount",
            column: "ShipmentId");

        // Each of the six owner keys of the dynamic-value table gets its own index.
        migrationBuilder.CreateIndex(
            name: "IX_OrderDynamicPropertyObjectValue_CaptureId",
            table: "OrderDynamicPropertyObjectValue",
            column: "CaptureId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderDynamicPropertyObjectValue_CustomerOrderId",
            table: "OrderDynamicPropertyObjectValue",
            column: "CustomerOrderId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderDynamicPropertyObjectValue_LineItemId",
            table: "OrderDynamicPropertyObjectValue",
            column: "LineItemId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderDynamicPropertyObjectValue_PaymentInId",
            table: "OrderDynamicPropertyObjectValue",
            column: "PaymentInId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderDynamicPropertyObjectValue_RefundId",
            table: "OrderDynamicPropertyObjectValue",
            column: "RefundId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderDynamicPropertyObjectValue_ShipmentId",
            table: "OrderDynamicPropertyObjectValue",
            column: "ShipmentId");

        // Composite indexes pair ObjectType with each owner column, so a lookup by type and owner
        // can use both columns. Their names use a shorter prefix than the table name.
        migrationBuilder.CreateIndex(
            name: "IX_OrderDynamicProperty_ObjectType_CustomerOrderId",
            table: "OrderDynamicPropertyObjectValue",
            columns: new[] { "ObjectType", "CustomerOrderId" });

        migrationBuilder.CreateIndex(
            name: "IX_OrderDynamicProperty_ObjectType_LineItemId",
            table: "OrderDynamicPropertyObjectValue",
            columns: new[] { "ObjectType", "LineItemId" });

        // ObjectType with ObjectId is the only pairing that has no foreign key behind it.
        migrationBuilder.CreateIndex(
            name: "IX_OrderDynamicProperty_ObjectType_ObjectId",
            table: "OrderDynamicPropertyObjectValue",
            columns: new[] { "ObjectType", "ObjectId" });

        migrationBuilder.CreateIndex(
            name: "IX_OrderDynamicProperty_ObjectType_PaymentInId",
            table: "OrderDynamicPropertyObjectValue",
            columns: new[] { "ObjectType", "PaymentInId" });

        migrationBuilder.CreateIndex(
            name: "IX_OrderDynamicProperty_ObjectType_RefundId",
            table: "OrderDynamicPropertyObjectValue",
            columns: new[] { "ObjectType", "RefundId" });

        migrationBuilder.CreateIndex(
            name: "IX_OrderDynamicProperty_ObjectType_ShipmentId",
            table: "OrderDynamicPropertyObjectValue",
            columns: new[] { "ObjectType", "ShipmentId" });

        migrationBuilder.CreateIndex(
            name: "IX_OrderFeeDetail_CustomerOrderId",
            table: "OrderFeeDetail",
            column: "CustomerOrderId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderFeeDetail_LineItemId",
            table: "OrderFeeDetail",
            column: "LineItemId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderFeeDetail_PaymentInId",
            table: "OrderFeeDetail",
            column: "PaymentInId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderFeeDetail_ShipmentId",
            table: "OrderFeeDetail",
            column: "ShipmentId");

        // Backs the order-to-line-item join and the cascade from CustomerOrder.
        migrationBuilder.CreateIndex(
            name: "IX_OrderLineItem_CustomerOrderId",
            table: "OrderLineItem",
            column: "CustomerOrderId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderPaymentGatewayTransaction_PaymentInId",
            table: "OrderPaymentGatewayTransaction",
            column: "PaymentInId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderPaymentIn_CustomerOrderId",
            table: "OrderPaymentIn",
            column: "CustomerOrderId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderPaymentIn_OuterId",
            table: "OrderPaymentIn",
            column: "OuterId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderPaymentIn_ShipmentId",
            table: "OrderPaymentIn",
            column: "ShipmentId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderRefund_CustomerOrderId",
            table: "OrderRefund",
            column: "CustomerOrderId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderRefund_PaymentId",
            table: "OrderRefund",
            column: "PaymentId");

        // Same rule as the capture index: TransactionId must be unique per CustomerOrderId among
        // the rows uniqueFilter admits.
        migrationBuilder.CreateIndex(
            name: "IX_OrderRefund_TransactionId_CustomerOrderId",
            table: "OrderRefund",
            columns: new[] { "TransactionId", "CustomerOrderId" },
            unique: true,
            filter: uniqueFilter);

        migrationBuilder.CreateIndex(
            name: "IX_OrderRefundItem_LineItemId",
            table: "OrderRefundItem",
            column: "LineItemId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderRefundItem_RefundId",
            table: "OrderRefundItem",
            column: "RefundId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderShipment_CustomerOrderId",
            table: "OrderShipment",
            column: "CustomerOrderId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderShipment_OuterId",
            table: "OrderShipment",
            column: "OuterId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderShipmentItem_LineItemId",
            table: "OrderShipmentItem",
            column: "LineItemId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderShipmentItem_ShipmentId",
            table: "OrderShipmentItem",
            column: "ShipmentId");

        // ShipmentPackageId is nullable; rows without a package are still stored in the index.
        migrationBuilder.CreateIndex(
            name: "IX_OrderShipmentItem_ShipmentPackageId",
            table: "OrderShipmentItem",
            column: "ShipmentPackageId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderShipmentPackage_ShipmentId",
            table: "OrderShipmentPackage",
            column: "ShipmentId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderTaxDetail_CustomerOrderId",
            table: "OrderTaxDetail",
            column: "CustomerOrderId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderTaxDetail_LineItemId",
            table: "OrderTaxDetail",
            column: "LineItemId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderTaxDetail_PaymentInId",
            table: "OrderTaxDetail",
            column: "PaymentInId");

        migrationBuilder.CreateIndex(
            name: "IX_OrderTaxDetail_ShipmentId",
            table: "OrderTaxDetail",
            column: "ShipmentId");
    }

    /// <summary>
    /// Drops every table Up created, dependents before the tables they point at, because a table
    /// cannot be dropped while another table's foreign key still references it. Dropping a table
    /// also removes its keys and indexes, so none are dropped separately.
    /// </summary>
    public static void Down(MigrationBuilder migrationBuilder)
    {
        // OrderTaxDetail points at four tables and nothing points at it, so it can be dropped
        // first.
        migrationBuilder.DropTable(
            name: "OrderTaxDetail");

        // Shipment items are dropped before OrderShipmentPackage, which they reference.
        migrationBuilder.DropTable(
            name: "OrderShipmentItem");

        migrationBuilder.DropTable(
            name: "OrderShipmentPackage");

        // Refund items are dropped before OrderRefund and OrderLineItem.
        migrationBuilder.DropTable(
            name: "OrderRefundItem");

        // Dynamic values are dropped before OrderRefund and OrderCapture, which their keys name.
        migrationBuilder.DropTable(
            name: "OrderDynamicPropertyObjectValue");

        // Refunds are dropped before OrderPaymentIn, which their PaymentId references.
        migrationBuilder.DropTable(
            name: "OrderRefund");

        migrationBuilder.DropTable(
            name: "OrderPaymentGatewayTransaction");

        migrationBuilder.DropTable(
            name: "OrderFeeDetail");

        migrationBuilder.DropTable(
            name: "OrderDiscount");

        // Capture items are dropped before captures, and captures before payments.
        migrationBuilder.DropTable(
            name: "OrderCaptureItem");

        migrationBuilder.DropTable(
            name: "OrderCapture");

        // Addresses are dropped before both OrderPaymentIn and OrderShipment, which they
        // reference.
        migrationBuilder.DropTable(
            name: "OrderAddress");

        // Payments can be dropped once every table naming them is gone, and they must precede
        // OrderShipment because of their ShipmentId key.
        migrationBuilder.DropTable(
            name: "OrderPaymentIn");

        migrationBuilder.DropTable(
            name: "OrderShipment");

        // Configuration files go before configuration items, which in turn go before line items.
        migrationBuilder.DropTable(
            name: "OrderConfigurationItemFile");

        migrationBuilder.DropTable(
            name: "OrderConfigurationItem");

        migrationBuilder.DropTable(
            name: "OrderLineItem");

        // CustomerOrder is dropped last, once no table is left holding a key to it.
        migrationBuilder.DropTable(
            name: "CustomerOrder");
    }
}
