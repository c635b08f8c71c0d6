/// <summary>
/// Star limits of a level. A field of -1 is unused.
/// maxScore: the score that gives 3 stars on a scored level.
/// maxTime: the seconds within which a timed level gives 3 stars; -1 for a scored level.
/// scoreStep: the points below maxScore that still give 2 stars.
/// timeStep: the seconds over maxTime that still give 2 stars (timed levels only).
/// </summary>
public class LevelParameters {
	public int maxScore;
	public int maxTime;
	public int scoreStep;
	public int timeStep;

	public LevelParameters(int maxScore, int maxTime, int scoreStep, int timeStep){
		this.maxScore = maxScore;
		this.maxTime = maxTime;
		this.scoreStep = scoreStep;
		this.timeStep = timeStep;
	}
}
