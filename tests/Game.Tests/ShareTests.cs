using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Job 16: the share picture (room background, soul count, flashlight, charms, treasures) is built and
/// shared; the menu shares a screenshot.
/// </summary>
public class ShareTests
{
	private const int WIDTH = 300;
	private const int HEIGHT = 220;
	private static readonly Color BACKGROUND = new Color(0f, 0f, 1f, 1f);
	private static readonly Color TREASURE_SLOT = new Color(1f, 0f, 1f, 1f);

	[Fact]
	public void continueScreenSharesTheRoomPictureWithSoulsSlotsAndIconsDrawnIn()
	{
		string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		// The haunted room's picture, as the picture host would serve it.
		writePng(Path.Combine(folder, "ibuqtHn.png"), WIDTH, HEIGHT, BACKGROUND);
		Environment.SetEnvironmentVariable("WWW_HOSTS", "i.imgur.com=" + folder);

		ApplicationController app = TestGame.bootToMenu();
		ShareController share = app.get<ShareController>();
		// The controller's art is scene data: a font whose "7" is 3x5 white in the top half of its
		// atlas, a 4x4 red soul icon and 2x2 green, yellow and purple slot frames.
		share.m_font.m_characters = "7";
		share.m_font.m_sprites = new[] { Sprite.Create(solid(3, 10, Color.white), new Rect(0, 5, 3, 5), Vector2.zero) };
		share.m_soulIcon = solid(4, 4, Color.red);
		share.m_flashlightSlot = solid(2, 2, Color.green);
		share.m_charmSlot = solid(2, 2, Color.yellow);
		share.m_treasureSlot = solid(2, 2, TREASURE_SLOT);

		TestRun.play(app);
		app.get<GameController>().gameState.totalSoulsCollected = 7;
		Player player = app.get<GameController>().player;
		player.health.currentHealth = 0;
		player.health.currentArmor = 0;
		ContinueScreen screen = null;
		TestRun.runUntil(() => (screen = app.get<ViewController>().getView<ContinueScreen>(ViewDefinition.CONTINUE)) != null, 10f);
		screen.m_skipContinueButton.onClick.Invoke();

		Texture2D picture = null;
		string log = console(() =>
		{
			screen.m_shareButton.onClick.Invoke();
			// The download has come in; the picture is scaled in place and shared on the next frames.
			picture = share.m_shareTexture;
			Engine.run(0.1f);
		});

		Assert.Contains("Share zennomex-screen-share (900x660)", log);
		Assert.Null(share.m_shareTexture);
		Assert.Equal(BACKGROUND, pixel(picture, 5, 5));
		// "7" and the icon centred at y 27; the light and four charm slots at x 22, the five
		// treasure slots at x 252, each 26 pixels below the one before.
		Assert.Equal(Color.white, pixel(picture, 147, 27));
		Assert.Equal(Color.red, pixel(picture, 150, 27));
		Assert.Equal(Color.green, pixel(picture, 22, 182));
		Assert.Equal(Color.yellow, pixel(picture, 22, 182 - 26));
		Assert.Equal(Color.yellow, pixel(picture, 22, 182 - 26 * 4));
		Assert.Equal(TREASURE_SLOT, pixel(picture, 252, 182 - 26 * 4));
		Assert.Equal(BACKGROUND, pixel(picture, 252, 182 - 26 * 5));

		// With no route to the picture host the error is logged and no picture is made.
		Environment.SetEnvironmentVariable("WWW_HOSTS", null);
		string error = console(() =>
		{
			share.StartCoroutine(share.downloadShareAndApplyImage(1));
			Engine.step();
		}, true);
		Assert.Contains("no route to i.imgur.com", error);
		Assert.Null(share.m_shareTexture);
	}

	[Fact]
	public void menuSharesAScreenshot()
	{
		ApplicationController app = TestGame.bootToMenu();
		FlashlightScreen screen = UnityEngine.Object.FindObjectOfType<MainMenuScreen>().flashlightScreen;
		Button shareButton = (Button)typeof(FlashlightScreen).GetField("m_shareButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(screen);

		string log = console(() =>
		{
			shareButton.onClick.Invoke();
			Engine.run(0.1f);
		});

		Assert.Contains("Share screenshot (" + Screen.width + "x" + Screen.height + ")", log);
	}

	/// <summary>
	/// The picture as shared: scaled 3x, so picture pixel (x, y) is read from the middle of its 3x3 block.
	/// </summary>
	private static Color pixel(Texture2D p_picture, int p_x, int p_y)
	{
		return p_picture.GetPixel(p_x * 3 + 1, p_y * 3 + 1);
	}

	private static Texture2D solid(int p_width, int p_height, Color p_color)
	{
		Texture2D texture = new Texture2D(p_width, p_height);
		texture.SetPixels(Array.ConvertAll(new Color[p_width * p_height], x => p_color));
		return texture;
	}

	private static string console(Action p_action, bool p_error = false)
	{
		TextWriter old = p_error ? Console.Error : Console.Out;
		StringWriter log = new StringWriter();
		if (p_error) Console.SetError(log); else Console.SetOut(log);
		try
		{
			p_action();
		}
		finally
		{
			if (p_error) Console.SetError(old); else Console.SetOut(old);
		}
		return log.ToString();
	}

	/// <summary>
	/// Writes a one-colour RGBA PNG: signature, IHDR, one zlib IDAT of unfiltered rows, IEND.
	/// </summary>
	private static void writePng(string p_path, int p_width, int p_height, Color p_color)
	{
		byte[] row = new byte[1 + p_width * 4];
		for (int x = 0; x < p_width; x++)
		{
			row[1 + x * 4] = (byte)(p_color.r * 255);
			row[2 + x * 4] = (byte)(p_color.g * 255);
			row[3 + x * 4] = (byte)(p_color.b * 255);
			row[4 + x * 4] = (byte)(p_color.a * 255);
		}
		MemoryStream pixels = new MemoryStream();
		using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
		{
			for (int y = 0; y < p_height; y++) zlib.Write(row, 0, row.Length);
		}
		byte[] header = new byte[13];
		BinaryPrimitives.WriteInt32BigEndian(header, p_width);
		BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), p_height);
		header[8] = 8;
		header[9] = 6;
		MemoryStream png = new MemoryStream();
		png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
		chunk(png, "IHDR", header);
		chunk(png, "IDAT", pixels.ToArray());
		chunk(png, "IEND", new byte[0]);
		File.WriteAllBytes(p_path, png.ToArray());
	}

	/// <summary>
	/// Length, type, data and the CRC-32 of type and data.
	/// </summary>
	private static void chunk(Stream p_png, string p_type, byte[] p_data)
	{
		byte[] typed = Encoding.ASCII.GetBytes(p_type).Concat(p_data).ToArray();
		uint crc = 0xFFFFFFFF;
		foreach (byte b in typed)
		{
			crc ^= b;
			for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
		}
		byte[] number = new byte[4];
		BinaryPrimitives.WriteInt32BigEndian(number, p_data.Length);
		p_png.Write(number);
		p_png.Write(typed);
		BinaryPrimitives.WriteUInt32BigEndian(number, ~crc);
		p_png.Write(number);
	}
}
