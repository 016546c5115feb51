/// <summary>What runs when the player confirms a purchase in the monitor's buy popup.</summary>
public delegate void buyCallback();
