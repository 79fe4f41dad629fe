public class AIControllerEnemy : AIController
{
}
