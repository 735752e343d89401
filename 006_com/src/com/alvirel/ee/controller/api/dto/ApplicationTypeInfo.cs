namespace com.alvirel.ee.controller.api.dto {
	/// <summary>
	/// Contains information about various entities that exist for an application like, whether tiers exist for this application
	/// <p/>
	/// Since 3.9.5.0
	/// </summary>
	internal class ApplicationTypeInfo {

		/// <summary>
		/// Nullable elements, so a null entry can appear in the array.
		/// </summary>
		private ApplicationType?[] applicationTypes;

		private bool eumEnabled;

		private bool eumWebEnabled;

		private bool eumMobileEnabled;

        private bool eumIotEnabled;

        private bool eumApiMonitoringEnabled;

		private bool hasEumWebEntities;


		private bool hasMobileApps;

		private bool hasTiers;

		/// <summary>
		/// Stored separately from hasMobileApps; nothing here keeps the two in agreement.
		/// </summary>
		private int numberOfMobileApps;

		/// <returns> types of application, like BUSINESS MONITORING, APPLICATION SERVERS, etc. </returns>
        public virtual ApplicationType?[] getApplicationTypes() {
            return applicationTypes;
        }

		public virtual void setApplicationTypes(ApplicationType?[] applicationTypes) {
			this.applicationTypes = applicationTypes;
		}

		/// <returns> true if this application has end users monitoring enabled </returns>
		public virtual bool isEumEnabled() {
			return eumEnabled;
		}

		public virtual void setEumEnabled(bool eumEnabled) {
			this.eumEnabled = eumEnabled;
		}

		/// <returns> true if this application has web end users monitoring enabled </returns>
		public virtual bool isEumWebEnabled() {
            return eumWebEnabled;
		}

		public virtual void setEumWebEnabled(bool eumWebEnabled) {
			this.eumWebEnabled = eumWebEnabled;
		}

		/// <returns> true if this application has mobile end users monitoring enabled </returns>
		public virtual bool isEumMobileEnabled() {
            return eumMobileEnabled;
		}

		public virtual void setEumMobileEnabled(bool eumMobileEnabled) {
			this.eumMobileEnabled = eumMobileEnabled;
		}

		/// <returns> true if this application has IOT end users monitoring enabled </returns>
		public virtual bool isEumIotEnabled() {
            return eumIotEnabled;
		}

		public virtual void setEumIotEnabled(bool eumIotEnabled) {
			this.eumIotEnabled = eumIotEnabled;
		}

		/// <returns> true if this application has api monitoring enabled </returns>
		public virtual bool isEumApiMonitoringEnabled() {
            return eumApiMonitoringEnabled;
		}

		public virtual void setEumApiMonitoringEnabled(bool eumApiMonitoringEnabled) {
			this.eumApiMonitoringEnabled = eumApiMonitoringEnabled;
		}

		/// <summary>
		/// Only applicable if eumEnabled is true
		///  Currently returns true, because end user monitoring doesn't have the notion of separate app entities within
		///  and application unlike a JEE app
		/// </summary>
		public virtual bool isHasEumWebEntities() {
            return hasEumWebEntities;
		}

		public virtual void setHasEumWebEntities(bool hasEumWebEntities) {
			this.hasEumWebEntities = hasEumWebEntities;
		}

		/// <returns> true if this application has mobile applications
		///  Only applicable if eumEnabled is true </returns>
		public virtual bool isHasMobileApps() {
			return hasMobileApps;
		}

		public virtual void setHasMobileApps(bool hasMobileApps) {
			this.hasMobileApps = hasMobileApps;
		}

		/// <returns> true if this application has tiers,
		/// Only applicable if Business Monitoring is true </returns>
		public virtual bool isHasTiers() {
			return hasTiers;
		}

		public virtual void setHasTiers(bool hasTiers) {
			this.hasTiers = hasTiers;
		}

		/// <returns> returns number of mobile applications for this application </returns>
		public virtual int getNumberOfMobileApps() {
			return numberOfMobileApps;
		}

		public virtual void setNumberOfMobileApps(int numberOfMobileApps) {
			this.numberOfMobileApps = numberOfMobileApps;
		}
	}
} // namespace com.alvirel.ee.controller.api.dto
