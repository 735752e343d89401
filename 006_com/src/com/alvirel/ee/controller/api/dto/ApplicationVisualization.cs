namespace com.alvirel.ee.controller.api.dto {
	/// <summary>
	/// ApplicationVisualization
	/// <p/>
	/// Collections of data used for rendering the visual structure of an application.
	/// </summary>
	internal class ApplicationVisualization {

		private ApplicationComponentRelationship[] applicationComponentRelationships;

		public virtual void setApplicationComponentRelationships(ApplicationComponentRelationship[] applicationComponentRelationships) {
			this.applicationComponentRelationships = applicationComponentRelationships;
		}

		public virtual ApplicationComponentRelationship[] getApplicationComponentRelationships() {
			return applicationComponentRelationships;
		}
	}
} // namespace com.alvirel.ee.controller.api.dto
