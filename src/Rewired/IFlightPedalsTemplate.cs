/*
 * Declares a controller template exposing three axes: left pedal, right pedal and slide.
 */
namespace Rewired {
	public interface IFlightPedalsTemplate : IControllerTemplate {
        
		/* Elements */

        IControllerTemplateAxis leftPedal { get; }
        IControllerTemplateAxis rightPedal { get; }
        IControllerTemplateAxis slide { get; }
	}
}
