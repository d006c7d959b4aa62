/*
 * One walk grid of a SceneObj (SceneObj.m_sheets[m_sheetIndex]): _553 the walkable 16-pixel cells, _554 the
 * zone cells, _555 the route of this sheet's walker.
 */
public class Sheet
{
	public SceneCell[]	_553;
	public SceneCell[]	_554;
	public SheetPath	_555;
}
