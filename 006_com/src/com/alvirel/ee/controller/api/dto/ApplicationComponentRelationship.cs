namespace com.alvirel.ee.controller.api.dto {

	/// <summary>
	/// Identifies the relationship between 2 App Component Nodes, for the purpose of visualization.
	/// </summary>
	internal class ApplicationComponentRelationship {

		private long component1Id;
		private long component2Id;

		public virtual long getComponent1Id() {
			return component1Id;
		}

		public virtual void setComponent1Id(long component1Id) {
			this.component1Id = component1Id;
		}

		public virtual long getComponent2Id() {
			return component2Id;
		}

		public virtual void setComponent2Id(long component2Id) {
			this.component2Id = component2Id;
		}

	}
} // namespace com.alvirel.ee.controller.api.dto
