/// <summary>
/// Four Android store values; GooglePlay, the first, is 0 and so is the default.
/// </summary>
public enum AndroidSubPlatform {
	GooglePlay,
	SamsungGalaxyApps,
	Amazon,
	AmazonUnderground
}
