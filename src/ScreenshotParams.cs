/// <summary>
/// What a capture makes: the image type and quality, and the watermark panel shown in it.
/// </summary>
public class ScreenshotParams {

	public Screenshot.Type type;
	public Screenshot.Quality quality;
	public UIPanelAddon panel;

	public ScreenshotParams(Screenshot.Type type, Screenshot.Quality quality, UIPanelAddon panel) {
		this.type = type;
		this.quality = quality;
		this.panel = panel;
	}
}
