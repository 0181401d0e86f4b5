namespace WindowsGame1
{
    public class Stats
    {
        // Floats, so that the HUD's health / maxhealth is a real fraction.
        public float health;
        public float maxhealth;
        public int lives;
    }
}
