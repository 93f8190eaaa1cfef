[System.Serializable] public class UVANI { public bool useXAnimation, useYAnimation; public float xScrollSpeed, yScrollSpeed; public int m_materialIndex; }
