/*
 * Holds the unit code from the plugin settings and a camp that is assigned from outside, which it
 * disposes together with itself.
 */
using System;
using Orx.Core.Domain.Camps;
using Orx.Core.GameData.Models;
namespace Orx.Core.Domain.Plugins.BuildingPlugins
{
	public class BorealCampPlugin : BaseEntity, IPlugin, IDisposable
	{
		public IBorealCamp Camp { get; set; }
		public string UnitCode { get; }
		public BorealCampPlugin(PluginModel pluginModel)
		{
			UnitCode = pluginModel.Settings["UnitCode"];
		}
		protected override void Disposed()
		{
			base.Disposed();
			Camp.Dispose();
		}
	}
}
