// the sides of the play area
public enum BorderLocation {TOP, BOT, LEFT, RIGHT}
