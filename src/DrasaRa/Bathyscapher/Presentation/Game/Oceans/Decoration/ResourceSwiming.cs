using UnityEngine;

namespace DrasaRa.Bathyscapher.Presentation.Game.Oceans.Decoration
{
    /// <summary>
    /// Moves a floating resource through the ocean at a steady velocity.
    /// </summary>
    public class ResourceSwiming : MonoBehaviour
    {
        [SerializeField]
        private Vector3 velocity;

        private void Update()
        {
            transform.position += velocity * Time.deltaTime;
        }

        /// <summary>
        /// Bounces off the obstacle: the resource keeps its speed and moves straight away from it.
        /// </summary>
        public void Ricochet(Transform obstacle)
        {
            Vector3 away = transform.position - obstacle.position;
            float distance = away.magnitude;
            if (distance <= 0f)
            {
                velocity = -velocity;
                return;
            }

            velocity = away * (velocity.magnitude / distance);
        }
    }
}
