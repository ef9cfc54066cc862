/*
 * Visitor base for the node tree, with one empty overridable method per node kind, so subclasses
 * handle only the kinds they need.
 */
namespace Pritatro.CommonTool.DL.Interface
{
public abstract class Visitor
{
    public virtual void VisitField(IField a)
    {
    }

    public virtual void VisitNoneRecSet(INoneRecSet set)
    {
    }

    public virtual void VisitRecord(IRecord set)
    {
    }

    public virtual void VisitRecSet(IRecSet set)
    {
    }

    public virtual void VisitFieldCollection(IFieldCollection fieldCol)
    {
    }
}
}
