// The part of the swimmer that a materials shop dresses.
public enum ShopType
{
	Cap,
	Suit
}
