/*
 * Plain property bag that AssociationsModuleDbContext maps to the DynamicAssociation table; it has
 * no behaviour, and column lengths and required columns are set in that context, not here.
 */
using System;

namespace BrariZo.DynamicAssociationsModule.Data.Model;

// A dynamic association rule of a store.
public class AssociationEntity
{
    public string Id { get; set; }
    public string AssociationType { get; set; }
    public string CreatedBy { get; set; }
    public DateTime CreatedDate { get; set; }
    public string Description { get; set; }
    public DateTime? EndDate { get; set; }
    /// <summary>
    /// Stored without a length limit, since the context sets none for it.
    /// </summary>
    public string ExpressionTreeSerialized { get; set; }
    public bool IsActive { get; set; }
    public string ModifiedBy { get; set; }
    public DateTime? ModifiedDate { get; set; }
    public string Name { get; set; }
    public string OuterId { get; set; }
    public int Priority { get; set; }
    public DateTime? StartDate { get; set; }
    public string StoreId { get; set; }
}
