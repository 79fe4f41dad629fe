public class AIControllerAlly : AIController
{
    // The player the stick moves.
    public Player mainPlayer;
}
