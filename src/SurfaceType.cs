/// <summary>
/// Eight kinds of surface, from carpet and tile to metal.
/// </summary>
public enum SurfaceType {
	Carpet, Tile, Hardwood, Ground, Brick, Water, Grass, Metal
}
