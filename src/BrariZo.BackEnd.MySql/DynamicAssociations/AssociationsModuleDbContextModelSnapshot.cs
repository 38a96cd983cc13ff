/*
 * Describes to EF Core the MySQL schema of the DynamicAssociation table as mapped by
 * AssociationsModuleDbContext. EF Core compares this model with the context's current model to
 * work out what a new migration must change, so it should stay in step with the migrations
 * applied.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using BrariZo.DynamicAssociationsModule.Data.Repositories;

#nullable disable

namespace BrariZo.DynamicAssociationsModule.Data.MySql.Migrations;

/// <summary>
/// The attribute binds this snapshot to AssociationsModuleDbContext so the tooling uses it for that
/// context.
/// </summary>
[DbContext(typeof(AssociationsModuleDbContext))]
internal class AssociationsModuleDbContextModelSnapshot : ModelSnapshot
{
    protected override void BuildModel(ModelBuilder modelBuilder)
    {
        // MySQL caps identifier names at 64 characters, so names EF derives, such as index names,
        // are truncated to fit.
        modelBuilder
            .HasAnnotation("ProductVersion", "6.0.0")
            .HasAnnotation("Relational:MaxIdentifierLength", 64);

        modelBuilder.Entity("BrariZo.DynamicAssociationsModule.Data.Model.AssociationEntity", b =>
        {
            // Id carries no IsRequired because, as the key declared by HasKey below, it is
            // non-null anyway.
            b.Property<string>("Id")
                .ValueGeneratedOnAdd()
                .HasMaxLength(128)
                .HasColumnType("varchar(128)");

            b.Property<string>("AssociationType")
                .IsRequired()
                .HasMaxLength(128)
                .HasColumnType("varchar(128)");

            b.Property<string>("CreatedBy")
                .HasMaxLength(64)
                .HasColumnType("varchar(64)");

            // Non-nullable DateTime gives a NOT NULL column, while the DateTime? dates allow NULL;
            // datetime(6) keeps microseconds.
            b.Property<DateTime>("CreatedDate")
                .HasColumnType("datetime(6)");

            b.Property<string>("Description")
                .HasMaxLength(1024)
                .HasColumnType("varchar(1024)");

            b.Property<DateTime?>("EndDate")
                .HasColumnType("datetime(6)");

            // No max length, so a serialized tree of any size fits in longtext.
            b.Property<string>("ExpressionTreeSerialized")
                .HasColumnType("longtext");

            // tinyint(1) is MySQL's storage for bool.
            b.Property<bool>("IsActive")
                .HasColumnType("tinyint(1)");

            b.Property<string>("ModifiedBy")
                .HasMaxLength(64)
                .HasColumnType("varchar(64)");

            b.Property<DateTime?>("ModifiedDate")
                .HasColumnType("datetime(6)");

            b.Property<string>("Name")
                .IsRequired()
                .HasMaxLength(128)
                .HasColumnType("varchar(128)");

            b.Property<string>("OuterId")
                .HasMaxLength(128)
                .HasColumnType("varchar(128)");

            b.Property<int>("Priority")
                .HasColumnType("int");

            b.Property<DateTime?>("StartDate")
                .HasColumnType("datetime(6)");

            b.Property<string>("StoreId")
                .IsRequired()
                .HasMaxLength(128)
                .HasColumnType("varchar(128)");

            b.HasKey("Id");

            // Column order matters: lookups by StoreId alone or by StoreId with AssociationType
            // can use this index, AssociationType alone cannot.
            b.HasIndex("StoreId", "AssociationType")
                .HasDatabaseName("IX_StoreId_AssociationType");

            b.ToTable("DynamicAssociation");
        });
    }
}
