/*
 * Shared contract for texture maps: filtering mode, X/Y tiling, thumbnails and disposal.
 */
using System;
using System.Drawing;

namespace BrataLio.VxLib
{
    /// <summary>
    /// IMap interface.
    /// </summary>
	public interface IMap : IDisposable
	{
		Map.FilterMode Filtering { get; set; }
		int TilingX { get; set; }
		int TilingY { get; set; }
		Image getThumb(Size size);
	}
}
