namespace com.alvirel.ee.controller.api.dto.memory
{


	using ReflectionUtilityCommon = com.alvirel.ee.util.reflect.ReflectionUtilityCommon;

	/// <summary>
	/// DTO which contains the configuration information needed to track POJO instances in a given JVM.
	/// 
	/// @since 3.5.0
	/// </summary>
	public class InstanceTrackerConfiguration : AAppComponentConfigObject, RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = 1L;
		private POJOObjectConfiguration pojoClass;
		/// <summary>
		/// There is no default value, so the period is 0 until it is set.
		/// </summary>
		private int trackingPeriodInMinutes;
		private bool dumpObjectContents; // by default no
		private bool trackObjectCreators; // by default no
		/// <summary>
		/// from controller version 17.4 and above this flag would be used to update ESM rule status
		/// for gui, default - true
		/// 
		/// <para> This should not be used or referred in agent code. this is actually a controller side field to
		/// confirm if underlying esm rule has correctly created or not. In few cases where esm rule for a tracking object fail to create.
		/// </para>
		/// </summary>
		private bool enabled;

		public InstanceTrackerConfiguration()
		{
		}

		/// <returns> a POJOObjectConfiguration that encapsulates the configuration of the POJO which needs to be tracked. </returns>
		public virtual POJOObjectConfiguration getPojoClass()
		{
			return pojoClass;
		}

		/// <param name="pojoClass"> sets the POJO class to track </param>
		public virtual void setPojoClass(POJOObjectConfiguration pojoClass)
		{
			this.pojoClass = pojoClass;
		}

		/// <returns> the tracking period in minutes. An object will be tracked for this long, after which the tracking invocation
		///         would be stopped and the tracking data collected in that duration would be reported. </returns>
		public virtual int getTrackingPeriodInMinutes()
		{
			return trackingPeriodInMinutes;
		}

		/// <param name="trackingPeriodInMinutes"> the tracking period in minutes to set </param>
		public virtual void setTrackingPeriodInMinutes(int trackingPeriodInMinutes)
		{
			this.trackingPeriodInMinutes = trackingPeriodInMinutes;
		}

		/// <returns> whether to dump the tracked object contents externally to improve memory footprint, this can be a costly
		///         operation and should be used carefully only when seriously diagnosing a problem. </returns>
		public virtual bool isDumpObjectContents()
		{
			return dumpObjectContents;
		}

		/// <param name="dumpObjectContents"> whether to dump the tracked object contents externally to improve memory footprint </param>
		public virtual void setDumpObjectContents(bool dumpObjectContents)
		{
			this.dumpObjectContents = dumpObjectContents;
		}

		/// <returns> whether to capture the creator of each tracked object, this is a very cost intensive operation and does not work
		///         effectively in a multi-threaded environment, so should be used carefully only where seriously diagnosing a problem. </returns>
		public virtual bool isTrackObjectCreators()
		{
			return trackObjectCreators;
		}

		/// <param name="trackObjectCreators"> whether to track creator of each object </param>
		public virtual void setTrackObjectCreators(bool trackObjectCreators)
		{
			this.trackObjectCreators = trackObjectCreators;
		}

		/// <summary>
		/// The copy clones pojoClass, so it must be non-null here. The enabled flag is not copied,
		/// so a copy starts disabled.
		/// </summary>
		public virtual InstanceTrackerConfiguration copy()
		{
			InstanceTrackerConfiguration newCopy = new InstanceTrackerConfiguration();
			newCopy.setDumpObjectContents(dumpObjectContents);
			newCopy.setName(getName());
			newCopy.setPojoClass((POJOObjectConfiguration)pojoClass.copy());
			newCopy.setTrackingPeriodInMinutes(trackingPeriodInMinutes);
			newCopy.setTrackObjectCreators(trackObjectCreators);
			return newCopy;
		}

		public virtual bool isEnabled()
		{
			return enabled;
		}

		public virtual void setEnabled(bool enabled)
		{
			this.enabled = enabled;
		}
	}

}
