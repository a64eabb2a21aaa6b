/*
 * Hiding behaviour that answers per limit type and about failing on an increase.
 */
using UnityEngine;

public interface IMonitoredHidingBehaviour
{
	bool MonitorsLimitType ( AcierProtocol.ELimitType _limitType );
	bool WillFailOnIncrease ( int _increase );

	bool PreventFailingOnIncrease { get; }
}
