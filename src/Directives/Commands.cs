/*
 * Lists serializable remote command codes, with UnDef as the zero default.
 */
using System;

namespace Selriro.Common.Directives
{
	[Serializable]
	public enum Commands
	{
		UnDef = 0,
		UpdateVersion = 1,
		SendLog = 2,
		Kill = 3,
		Restart = 4,
		GetConfig = 5,
		UpdateToken = 6,
		PermissionGain = 7,
		PermissionLoss = 8
	}
}
