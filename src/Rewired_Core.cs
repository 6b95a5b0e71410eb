namespace Rewired
{
  /// <summary>
  /// Template for the Flight Pedals Controller.
  /// </summary>
  public interface IFlightPedalsTemplate : IControllerTemplate
  {
    /// <summary>
    /// Left Pedal Axis.
    /// </summary>
    IControllerTemplateAxis leftPedal { get; }

    /// <summary>
    /// Right Pedal Axis.
    /// </summary>
    IControllerTemplateAxis rightPedal { get; }

    /// <summary>
    /// Slide Axis.
    /// </summary>
    IControllerTemplateAxis slide { get; }
  }
}
