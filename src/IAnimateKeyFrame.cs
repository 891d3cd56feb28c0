/// <summary>
/// Contract for a keyframe animation that can be started and stopped, stepped through a
/// bool-returning Update, and identified by an integer id.
/// </summary>
public interface IAnimateKeyFrame
{
	void Start();

	void Stop();

	bool Update();

	int GetId();
}
