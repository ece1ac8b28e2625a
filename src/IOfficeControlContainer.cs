/*
 * Contract for a wrapper that exposes its office control as an untyped object.
 */
namespace DevExpress.ExpressApp.Office { 
    public interface IOfficeControlContainer {
        object Control { get; }
    }
}
