/*
 * Maps AssociationEntity onto the DynamicAssociation table, giving string lengths, required
 * columns and one composite index. Properties not named here, such as Priority, IsActive and the
 * dates, keep EF Core's conventions for their types.
 */
using BrariZo.DynamicAssociationsModule.Data.Model;
using Microsoft.EntityFrameworkCore;

namespace BrariZo.DynamicAssociationsModule.Data.Repositories;

// The dynamic associations database: AssociationEntity mapped as the model snapshot records it.
public class AssociationsModuleDbContext(DbContextOptions options) : DbContext(options)
{
    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<AssociationEntity>(b =>
        {
            b.ToTable("DynamicAssociation");
            b.HasKey(x => x.Id);
            b.Property(x => x.Id).HasMaxLength(128).ValueGeneratedOnAdd();
            b.Property(x => x.AssociationType).HasMaxLength(128).IsRequired();
            b.Property(x => x.CreatedBy).HasMaxLength(64);
            b.Property(x => x.Description).HasMaxLength(1024);
            b.Property(x => x.ModifiedBy).HasMaxLength(64);
            b.Property(x => x.Name).HasMaxLength(128).IsRequired();
            b.Property(x => x.OuterId).HasMaxLength(128);
            b.Property(x => x.StoreId).HasMaxLength(128).IsRequired();
            // A single non-unique index with StoreId as its leading column, so queries by store,
            // or by store and type, can use it; its name is set explicitly rather than left to EF.
            b.HasIndex(x => new { x.StoreId, x.AssociationType }).HasDatabaseName("IX_StoreId_AssociationType");
        });
    }
}
