// The social API's objects; each name is the last part of its request path.
public enum SocialObject
{
	profile,
	follows,
	blocks,
	wall_posts,
	donations,
	online,
	new_player_gifts,
	reset,
	migrate
}
