/*
 * Receives move and resize deltas as a simulation, which the caller then either cancels or
 * commits.
 */
namespace Framework.FormEditor {
	using Framework.Variables;
	using Framework.UI;

	/// <summary>
	/// Summary description for ResizePointParent.
	/// </summary>
	public interface ResizePointParent {
		void SimulateMoveAndResize(float xDelta, float yDelta, float wDelta, float hDelta);
		void CancelSimulation();
		void CommitSimulation();
	}
}
