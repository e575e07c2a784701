public enum PanAnchor
{
	Left,
	Center,
	Right
}
