/*
 * Visitor that routes every node kind to the single SameOperation method, so a subclass applies
 * one action to fields, field collections, sets, records and record sets alike, in whatever order
 * the nodes call it.
 */
using Pritatro.CommonTool.DL.Interface;
namespace Pritatro.CommonTool.DL
{
public abstract class SameOperationVisitor : Visitor
{
    protected abstract void SameOperation(INode node);

    public override void VisitField(IField a)
    {
        this.SameOperation(a);
    }

    public override void VisitFieldCollection(IFieldCollection fieldCol)
    {
        this.SameOperation(fieldCol);
    }

    public override void VisitNoneRecSet(INoneRecSet set)
    {
        this.SameOperation(set);
    }

    public override void VisitRecord(IRecord set)
    {
        this.SameOperation(set);
    }

    public override void VisitRecSet(IRecSet set)
    {
        this.SameOperation(set);
    }
}
}
