/*
 * Builds a fixed table of the game's characters and their scripted conversations when Unity wakes
 * this component, and publishes the first instance to wake through a static field that other
 * scripts read. Awake first settles which instance owns that static reference. It then constructs
 * nineteen character entries at indices 0 to 18, and only after that fills conversation slots with
 * text boxes. Each text box reads its speaker's number and name back out of the array that was
 * just built, so the characters must exist before any dialogue is added. A conversation is filed
 * under one character but can hold lines spoken by others, most often the player character at
 * index 0.
 */
using UnityEngine;

/// <summary>
/// Unity calls Awake on this MonoBehaviour when its GameObject is loaded, so charStorage and the
/// entries of arrChar exist only after that. Another script that reads them from its own Awake is
/// not guaranteed to run after this one.
/// </summary>
public class _characterStorage : MonoBehaviour {
	//This is a Singleton class that stores all of the characters and dialogue that each one has.
	public static _characterStorage charStorage;
	
	/// <summary>
	/// Nothing in this class writes portraits. As a public field of a MonoBehaviour, Unity
	/// serializes it, so its contents come from the Inspector or from other scripts.
	/// </summary>
	public Sprite[] portraits;
	
	/// <summary>
	/// The size must cover the highest index Awake writes, which is 18. Constructing a character at
	/// index 19 without raising this to 20 would throw IndexOutOfRangeException at startup. Awake
	/// replaces all 19 slots, so none is left null once it has run.
	/// </summary>
	public character[] arrChar = new character[19];//Create an array of character types the size of the amount of characters in the game.

	/// <summary>
	/// Runs once per instance. The steps go in a fixed order: claim the static reference, build
	/// every character, then build the conversations. The order matters because text boxes read
	/// charNum and charName from arrChar entries that must already be constructed, or they would
	/// dereference null.
	/// </summary>
	void Awake(){
		// The first instance to wake finds the static field null and claims it. A later instance
		// finds another object there and takes the Destroy branch.
		if (charStorage == null) {
			charStorage = this;
		} else if (charStorage != this) {
			// Destroy removes the whole GameObject, not just this component, and Unity carries it
			// out after the current frame's update. No return follows it, so the rest of Awake
			// still builds a table on this instance before it goes. charStorage keeps pointing at
			// the first instance.
			Destroy(this.gameObject);
		}
		
		// The first argument equals the array index on every line here. This matches the literal
		// speaker numbers used by later text boxes, such as 6 next to arrChar[6].charName. The
		// third argument equals the number of conversation slots this method fills for that
		// character: 2 for index 1, which fills conversations 0 and 1, and 4 for index 7, which
		// fills 0 to 3. Index 0 and index 17 receive no conversations here.
		arrChar [0] = new character (0, "Slim", 2);
		arrChar [1] = new character (1, "Chief Dole", 2);
		arrChar [2] = new character (2, "Foreman George", 2);
		arrChar [3] = new character (3, "Rene", 1);
		arrChar [4] = new character (4, "Zabbor", 1);
		arrChar [5] = new character (5, "Strawberry Punk", 1);
		arrChar [6] = new character (6, "Carl", 2);
		arrChar [7] = new character (7, "Milky Milk", 4);
		arrChar [8] = new character (8, "Roger", 2);
		arrChar [9] = new character (9, "Marty", 2);
		// Index 10 is the only entry given 3, matching its conversations 0, 1 and 2 below; index
		// 7, with 4, has the largest value.
		arrChar [10] = new character (10, "Dalton", 3);
		arrChar [11] = new character (11, "Tobin", 2);
		arrChar [12] = new character (12, "Ollie", 1);
		arrChar [13] = new character (13, "Moe D.", 1);
		arrChar [14] = new character (14, "Sally", 2);
		arrChar [15] = new character (15, "Mrs. Tate", 1);
		arrChar [16] = new character (16, "Mr. Rayson", 1);
		arrChar [17] = new character (17, "Nurse Brea", 1);
		// Index 18 fills the last slot of the 19-element array. Its one conversation below
		// includes a line spoken by index 16.
		arrChar [18] = new character (18, "Nurse Brie", 1);
		
		//Chief Dole Conversations
		arrChar[1].conversations[0] = new conversation(0, 10);
		// Each text box takes its slot number as the first argument, followed by the speaker's
		// number and display name. This line is filed under index 1 but spoken by index 0, so the
		// owning character and the speaker are separate things. The conversation's own first
		// argument mirrors its slot, and its second, 10, equals the count of boxes filled at
		// positions 0 to 9.
		arrChar[1].conversations[0].textboxes[0] = new textBox(0, arrChar[0].charNum, arrChar[0].charName, "Officer Slim, reporting in.");
		arrChar[1].conversations[0].textboxes[1] = new textBox(1, arrChar[1].charNum, arrChar[1].charName, "Hey Slim, here's your badge. It'll help protect you out on the streets.");
		arrChar[1].conversations[0].textboxes[2] = new textBox(2, arrChar[1].charNum, arrChar[1].charName, "Welcome to the Produce Police. Hope you survive longer than the other recruits.");
		arrChar[1].conversations[0].textboxes[3] = new textBox(3, arrChar[0].charNum, arrChar[0].charName, "Thanks... what happened to the others, couldn't cut it?");
		arrChar[1].conversations[0].textboxes[4] = new textBox(4, arrChar[1].charNum, arrChar[1].charName, "No... I'll break it to you straight. The last two recruits have gone missing.");
		arrChar[1].conversations[0].textboxes[5] = new textBox(5, arrChar[1].charNum, arrChar[1].charName, "I sent them to investigate the increasing gang activity in the Strawberry Patch. That was last week, and no one has heard from them.");
		arrChar[1].conversations[0].textboxes[6] = new textBox(6, arrChar[1].charNum, arrChar[1].charName, "We don't have enough people to investigate. That's where you come in.");
		arrChar[1].conversations[0].textboxes[7] = new textBox(7, arrChar[0].charNum, arrChar[0].charName, "You want me to search for them? Sounds pretty dangerous for a new recruit like myself.");
		arrChar[1].conversations[0].textboxes[8] = new textBox(8, arrChar[1].charNum, arrChar[1].charName, "Don't play cute with me Slim. I've seen your record, why do you think I requested you? Just don't make me regret it.");
		arrChar[1].conversations[0].textboxes[9] = new textBox(9, arrChar[1].charNum, arrChar[1].charName, "Well anyway, get your peel on the street. Make sure to pickup your gun and cuffs. You won't get far without them.");
		
		// Slot 1 with a count of 4 matches boxes 0 to 3. The conversation's first argument mirrors
		// its slot number for every conversation built in this method.
		arrChar[1].conversations[1] = new conversation(1, 4);
		arrChar[1].conversations[1].textboxes[0] = new textBox(0, arrChar[1].charNum, arrChar[1].charName, "Slim, I heard how you saved Sally. I'm glad I was right about you.");
		arrChar[1].conversations[1].textboxes[1] = new textBox(1, arrChar[0].charNum, arrChar[0].charName, "Just doing my job Chief. Officer Blank is still missing though.");
		arrChar[1].conversations[1].textboxes[2] = new textBox(2, arrChar[1].charNum, arrChar[1].charName, "We've got a lead that points us to Garden Hospital. They have a geneticist working there.");
		arrChar[1].conversations[1].textboxes[3] = new textBox(3, arrChar[1].charNum, arrChar[1].charName, "You should ask that doctor what is going on with the mutations you saw in that factory.");
		
		//Foreman George Conversations
		arrChar[2].conversations[0] = new conversation(0, 4);
		// The boxes mix the player at index 0 and the owner at index 2. Both come from array
		// reads, so changing a speaker means changing the index in both the charNum and the
		// charName read.
		arrChar[2].conversations[0].textboxes[0] = new textBox(0, arrChar[0].charNum, arrChar[0].charName, "What's the problem here?");
		arrChar[2].conversations[0].textboxes[1] = new textBox(1, arrChar[2].charNum, arrChar[2].charName, "Look at all these goons! They have knives!");
		arrChar[2].conversations[0].textboxes[2] = new textBox(2, arrChar[2].charNum, arrChar[2].charName, "We can't finish our work on this building. I'm in a real jam.");
		arrChar[2].conversations[0].textboxes[3] = new textBox(3, arrChar[0].charNum, arrChar[0].charName, "I'll take care of these punks.");
		
		// The second conversation of index 2 again has count 4. It opens with the owner and puts
		// the single player question at position 1.
		arrChar[2].conversations[1] = new conversation(1, 4);
		arrChar[2].conversations[1].textboxes[0] = new textBox(0, arrChar[2].charNum, arrChar[2].charName, "Thanks for the help. We can get back to work now.");
		arrChar[2].conversations[1].textboxes[1] = new textBox(1, arrChar[0].charNum, arrChar[0].charName, "What are you building here?");
		arrChar[2].conversations[1].textboxes[2] = new textBox(2, arrChar[2].charNum, arrChar[2].charName, "It's hard to say really. Some rich bloke gave us a bunch of money and some strange blueprints.");
		arrChar[2].conversations[1].textboxes[3] = new textBox(3, arrChar[2].charNum, arrChar[2].charName, "It looks like some elaborate lair of sorts. Why would anyone want that?");
		
		//Officer Rene Conversations
		arrChar[3].conversations[0] = new conversation(0, 5);
		// Four boxes in a row share speaker 3. Consecutive lines by one speaker are stored as
		// separate entries rather than as one longer string, and each of them counts toward the
		// total of 5.
		arrChar[3].conversations[0].textboxes[0] = new textBox(0, arrChar[3].charNum, arrChar[3].charName, "Your name is Slim, right? Can you help lock this thug up? I got paperwork to do.");
		arrChar[3].conversations[0].textboxes[1] = new textBox(1, arrChar[3].charNum, arrChar[3].charName, "It's pretty simple Slim. Just walk up to his back and slap the cuffs on.");
		arrChar[3].conversations[0].textboxes[2] = new textBox(2, arrChar[3].charNum, arrChar[3].charName, "Since you're new here, maybe you should go down to Orange Julie's after work.");
		arrChar[3].conversations[0].textboxes[3] = new textBox(3, arrChar[3].charNum, arrChar[3].charName, "It's the main hangout for off duty officers. I think the Chief knows the owner or something.");
		arrChar[3].conversations[0].textboxes[4] = new textBox(4, arrChar[0].charNum, arrChar[0].charName, "Thanks, sounds like a place I need to check out.");
		
		//Zabbor Conversations
		arrChar[4].conversations[0] = new conversation(0, 8);
		arrChar[4].conversations[0].textboxes[0] = new textBox(0, arrChar[4].charNum, arrChar[4].charName, "Hello, we are closed. Go away. I'm just a defenseless potato.");
		// From here on, several boxes give the speaker as a literal number instead of
		// arrChar[n].charNum. On every such line the literal agrees with the index used for
		// charName, as 0 does with arrChar[0] here.
		arrChar[4].conversations[0].textboxes[1] = new textBox(1, 0, arrChar[0].charName, "It's the police sir. Can I ask you a few questions?");
		arrChar[4].conversations[0].textboxes[2] = new textBox(2, arrChar[4].charNum, arrChar[4].charName, "Very well then, but I'm not coming out. It's to dangerous out there.");
		arrChar[4].conversations[0].textboxes[3] = new textBox(3, 0, arrChar[0].charName, "Have you seen or heard anything strange? Well... stranger than normal.");
		arrChar[4].conversations[0].textboxes[4] = new textBox(4, arrChar[4].charNum, arrChar[4].charName, "There has been a lot more thugs running around, if that's what you mean. Hard to keep my store open.");
		arrChar[4].conversations[0].textboxes[5] = new textBox(5, arrChar[4].charNum, arrChar[4].charName, "Hmmm, also the power has been going out a lot, and been hearing strange noises. It almost sounds like roars.");
		arrChar[4].conversations[0].textboxes[6] = new textBox(6, 0, arrChar[0].charName, "Thank you sir... What kind of store is this anyways?");
		arrChar[4].conversations[0].textboxes[7] = new textBox(7, arrChar[4].charNum, arrChar[4].charName, "We sell err...foods... Well it was pleasant talking with you, goodbye!");
		
		//Strawberry Punk Conversations
		arrChar[5].conversations[0] = new conversation(0, 8);
		// Boxes holding only dots, at positions 0, 2 and 4, still take a full slot and count
		// toward the 8 given to this conversation.
		arrChar[5].conversations[0].textboxes[0] = new textBox(0, arrChar[0].charNum, arrChar[0].charName, "...");
		arrChar[5].conversations[0].textboxes[1] = new textBox(1, arrChar[5].charNum, arrChar[5].charName, "I'm not talking to you banana brain. I want my phone call.");
		arrChar[5].conversations[0].textboxes[2] = new textBox(2, arrChar[0].charNum, arrChar[0].charName, "......");
		arrChar[5].conversations[0].textboxes[3] = new textBox(3, arrChar[5].charNum, arrChar[5].charName, "Get away from me man! I wasn't even there!");
		arrChar[5].conversations[0].textboxes[4] = new textBox(4, arrChar[0].charNum, arrChar[0].charName, ".........");
		arrChar[5].conversations[0].textboxes[5] = new textBox(5, arrChar[5].charNum, arrChar[5].charName, "I can't talk or they'll turn me into one of those things!");
		arrChar[5].conversations[0].textboxes[6] = new textBox(6, arrChar[5].charNum, arrChar[5].charName, "I only joined the gang for the health benefits. Check out the big building in the Patch.");
		arrChar[5].conversations[0].textboxes[7] = new textBox(7, arrChar[5].charNum, arrChar[5].charName, "That's all I can tell you.");
		
		//Officer Carl Conversations
		arrChar[6].conversations[0] = new conversation(0, 5);
		// The speaker is passed as a literal 6 while the name is read from arrChar[6]. Moving this
		// character to another index means editing every literal 6 as well as the arrChar[6]
		// reads.
		arrChar[6].conversations[0].textboxes[0] = new textBox(0, 6, arrChar[6].charName, "Who are you? Oh, you must be the new guy.");
		arrChar[6].conversations[0].textboxes[1] = new textBox(1, 0, arrChar[0].charName, "Name's Slim");
		arrChar[6].conversations[0].textboxes[2] = new textBox(2, 6, arrChar[6].charName, "Nice to meet you Slim. I'm glad to see some fresh produce around here, we've been short handed lately.");
		arrChar[6].conversations[0].textboxes[3] = new textBox(3, 6, arrChar[6].charName, "You better get your peel up to see the Chief. His office is on the top floor.");
		arrChar[6].conversations[0].textboxes[4] = new textBox(4, 0, arrChar[0].charName, "Thanks, see you around.");
		
		// The count of 3 matches boxes 0 to 2, all spoken by index 6, so this conversation
		// contains no player line.
		arrChar[6].conversations[1] = new conversation(1, 3);
		arrChar[6].conversations[1].textboxes[0] = new textBox(0, 6, arrChar[6].charName, "You must be one tough banana. I saw that huge strawberry you took down.");
		arrChar[6].conversations[1].textboxes[1] = new textBox(1, 6, arrChar[6].charName, "That's not natural, someone getting that big...");
		arrChar[6].conversations[1].textboxes[2] = new textBox(2, 6, arrChar[6].charName, "The Chief is waiting for you. You better go see him.");
		
		//Milky Conversations
		arrChar[7].conversations[0] = new conversation(0, 8);
		arrChar[7].conversations[0].textboxes[0] = new textBox(0, 0, arrChar[0].charName, "Sorry, I didn't see you there.");
		// All four conversations of index 7 begin their second box with the same words. Each is a
		// separate string literal, so changing that phrase means editing all four.
		arrChar[7].conversations[0].textboxes[1] = new textBox(1, 7, arrChar[7].charName, "Shh, not so loud. I'm undercover agent Milky.");
		arrChar[7].conversations[0].textboxes[2] = new textBox(2, 7, arrChar[7].charName, "If you find me out in the streets, come talk to me. I can refill your supplies if you run into any trouble.");
		arrChar[7].conversations[0].textboxes[3] = new textBox(3, 7, arrChar[7].charName, "Also if you talk to me I'll make a checkpoint.");
		arrChar[7].conversations[0].textboxes[4] = new textBox(4, 0, arrChar[0].charName, "What are you talking about? What's a checkpoint.");
		arrChar[7].conversations[0].textboxes[5] = new textBox(5, 7, arrChar[7].charName, "If the bad guys try to turn you into a banana split, I will pull you back to our last meeting place.");
		arrChar[7].conversations[0].textboxes[6] = new textBox(6, 0, arrChar[0].charName, "Wow, you must be pretty sneaky to pull that off.");
		arrChar[7].conversations[0].textboxes[7] = new textBox(7, 7, arrChar[7].charName, "Yah, well just keep your voice down and head low. We might make it through this.");

		// Count 5 covers slots 0 to 4; the player speaks positions 0 and 2.
		arrChar[7].conversations[1] = new conversation(1, 5);
		arrChar[7].conversations[1].textboxes[0] = new textBox(0, 0, arrChar[0].charName, "What's the word?");
		arrChar[7].conversations[1].textboxes[1] = new textBox(1, 7, arrChar[7].charName, "Shh, not so loud. This place is The Patch. It was a safe working class community.");
		arrChar[7].conversations[1].textboxes[2] = new textBox(2, 0, arrChar[0].charName, "Was?");
		arrChar[7].conversations[1].textboxes[3] = new textBox(3, 7, arrChar[7].charName, "Something happened to the local gang. Has them all worked up. The missing officers were last seen here.");
		arrChar[7].conversations[1].textboxes[4] = new textBox(4, 7, arrChar[7].charName, "Something smells moldy around here.");

		arrChar[7].conversations[2] = new conversation(2, 4);
		arrChar[7].conversations[2].textboxes[0] = new textBox(0, 0, arrChar[0].charName, "What is this place?");
		arrChar[7].conversations[2].textboxes[1] = new textBox(1, 7, arrChar[7].charName, "Shh, not so loud. I think this is some sort of factory, but it's crawling with baddies.");
		arrChar[7].conversations[2].textboxes[2] = new textBox(2, 7, arrChar[7].charName, "It's warm in here. I'm looking for a way to get to that door up there.");
		arrChar[7].conversations[2].textboxes[3] = new textBox(3, 7, arrChar[7].charName, "I bet there is a way to get to it around here. I would go but I don't want to blow my cover.");

		// Slot 3 is the highest conversation slot for index 7, the fourth of the four given in its
		// constructor line above.
		arrChar[7].conversations[3] = new conversation(3, 4);
		arrChar[7].conversations[3].textboxes[0] = new textBox(0, 0, arrChar[0].charName, "How did you get here so quick?");
		arrChar[7].conversations[3].textboxes[1] = new textBox(1, 7, arrChar[7].charName, "Shh, not so loud. I have my ways.");
		arrChar[7].conversations[3].textboxes[2] = new textBox(2, 7, arrChar[7].charName, "It looked like things were getting heated. Thought I should get up here to help out.");
		arrChar[7].conversations[3].textboxes[3] = new textBox(3, 0, arrChar[0].charName, "Thanks for the support.");
		
		//Roger Conversations
		arrChar[8].conversations[0] = new conversation(0, 4);
		// The first conversation of index 8 has count 4 for boxes 0 to 3 and opens with a player
		// line.
		arrChar[8].conversations[0].textboxes[0] = new textBox(0, 0, arrChar[0].charName, "How's it going?");
		arrChar[8].conversations[0].textboxes[1] = new textBox(1, 8, arrChar[8].charName, "I was going to retire, but then they gave me this sprout head for a partner.");
		arrChar[8].conversations[0].textboxes[2] = new textBox(2, 8, arrChar[8].charName, "If I don't keep an eye on him, he'll tear up the whole city.");
		arrChar[8].conversations[0].textboxes[3] = new textBox(3, 8, arrChar[8].charName, "I'm too ripe for this kind of stuff.");
		
		arrChar[8].conversations[1] = new conversation(1, 5);
		// This conversation has count 5 and fills textboxes slots 0 to 4.
		arrChar[8].conversations[1].textboxes[0] = new textBox(0, 8, arrChar[8].charName, "We were getting calls at the station about some shootouts here and the chief sent us down here to check on you.");
		arrChar[8].conversations[1].textboxes[1] = new textBox(1, 8, arrChar[8].charName, "Seems like you made it out ok.");
		arrChar[8].conversations[1].textboxes[2] = new textBox(2, 0, arrChar[0].charName, "I located Officer Sally on the top floor, but there are some wild things going on in this building.");
		arrChar[8].conversations[1].textboxes[3] = new textBox(3, 8, arrChar[8].charName, "Cheif wants you back at the station to explain whats going on. We'll sort out this mess.");
		arrChar[8].conversations[1].textboxes[4] = new textBox(3, 0, arrChar[0].charName, "Ok, watch your husk. It's hot in there.");
		
		//Officer Marty Conversations
		arrChar[9].conversations[0] = new conversation(0, 4);
		// Index 9 speaks three of the four boxes, with the single player reply at position 2.
		arrChar[9].conversations[0].textboxes[0] = new textBox(0, 9, arrChar[9].charName, "Hey new guy, here's your gun. Standard issue B9-AH sidearm.");
		arrChar[9].conversations[0].textboxes[1] = new textBox(1, 9, arrChar[9].charName, "It's a non-lethal weapon that stuns bad guys, and gives you some time to slap the cuffs on.");
		arrChar[9].conversations[0].textboxes[2] = new textBox(2, 0, arrChar[0].charName, "Thanks, this should come in handy. Have any tips?");
		arrChar[9].conversations[0].textboxes[3] = new textBox(3, 9, arrChar[9].charName, "If you're good enough you can shoot enemy bullets that are coming at you.");
		
		arrChar[9].conversations[1] = new conversation(1, 4);
		// The second conversation of index 9 keeps the first's count of 4 and places the player's
		// reply at position 1.
		arrChar[9].conversations[1].textboxes[0] = new textBox(0, 9, arrChar[9].charName, "Hey Slim! We drove here as fast as we could. Did I miss any explosions?");
		arrChar[9].conversations[1].textboxes[1] = new textBox(1, 0, arrChar[0].charName, "Sorry no explosions, just mad scientific experiments gone wrong.");
		arrChar[9].conversations[1].textboxes[2] = new textBox(2, 9, arrChar[9].charName, "Oh well, I'm more of an explosion guy.");
		arrChar[9].conversations[1].textboxes[3] = new textBox(3, 9, arrChar[9].charName, "Anyways, Chief told us to drop this car off for you. You better get back to the office to tell him what happened.");
		
		//Dalton Conversations
		arrChar[10].conversations[0] = new conversation(0, 7);
		// Count 7 covers positions 0 to 6. Index 10 and the player take turns, and the player
		// answers at positions 1, 4 and 6.
		arrChar[10].conversations[0].textboxes[0] = new textBox(0, 10, arrChar[10].charName, "Where do you think you're going? You can't go this way.");
		arrChar[10].conversations[0].textboxes[1] = new textBox(1, 0, arrChar[0].charName, "Why not?");
		arrChar[10].conversations[0].textboxes[2] = new textBox(2, 10, arrChar[10].charName, "Because it's not finished. You can't just walk around anywhere you want.");
		arrChar[10].conversations[0].textboxes[3] = new textBox(3, 10, arrChar[10].charName, "Don't you know how long it takes to make a level?");
		arrChar[10].conversations[0].textboxes[4] = new textBox(4, 0, arrChar[0].charName, "What do you mean, level?");
		arrChar[10].conversations[0].textboxes[5] = new textBox(5, 10, arrChar[10].charName, "You wouldn't understand, you're just a projection of my imagination.");
		arrChar[10].conversations[0].textboxes[6] = new textBox(6, 0, arrChar[0].charName, "I think you've been in the sun too long.");
		
		// Slot 1 of index 10 opens with a player line; its count of 5 matches positions 0 to 4.
		arrChar[10].conversations[1] = new conversation(1, 5);
		arrChar[10].conversations[1].textboxes[0] = new textBox(0, 0, arrChar[0].charName, "You again. Let me guess, I can't go this way?");
		arrChar[10].conversations[1].textboxes[1] = new textBox(1, 10, arrChar[10].charName, "You're catching on. What if I told you this world isn't real?");
		arrChar[10].conversations[1].textboxes[2] = new textBox(2, 0, arrChar[0].charName, "Are you ok? Do I need to call someone to pick you up?");
		arrChar[10].conversations[1].textboxes[3] = new textBox(3, 10, arrChar[10].charName, "Are you calling me fruity? You're the one talking to a pineapple.");
		arrChar[10].conversations[1].textboxes[4] = new textBox(4, 0, arrChar[0].charName, "This whole place is a little fruity if you ask me.");
		
		// Slot 2 is the last of the three slots matching index 10's constructor value. Its count
		// of 7 covers positions 0 to 6.
		arrChar[10].conversations[2] = new conversation(2, 7);
		arrChar[10].conversations[2].textboxes[0] = new textBox(0, 0, arrChar[0].charName, "Who are you really?");
		// The \r\n escape puts a line break inside this box's text, so it appears on two lines
		// wherever the string is shown by a component that honours line breaks.
		arrChar[10].conversations[2].textboxes[1] = new textBox(1, 10, arrChar[10].charName, "Designer/Artist/Programmer/Writer\r\nDalton Kessler");
		arrChar[10].conversations[2].textboxes[2] = new textBox(2, 0, arrChar[0].charName, "Okay...What does that even mean.");
		arrChar[10].conversations[2].textboxes[3] = new textBox(3, 10, arrChar[10].charName, "I'm sorry did you say something? I was thinking how to make ninja cherries.");
		arrChar[10].conversations[2].textboxes[4] = new textBox(4, 0, arrChar[0].charName, "What is this place?");
		arrChar[10].conversations[2].textboxes[5] = new textBox(5, 10, arrChar[10].charName, "A place without a 4th wall. Thanks for playing.");
		arrChar[10].conversations[2].textboxes[6] = new textBox(6, 0, arrChar[0].charName, "Oh no, not a clever credits scene. I got to get out of here.");
		
		//Tobin Conversations
		arrChar[11].conversations[0] = new conversation(0, 5);
		// Count 5 covers positions 0 to 4; the player speaks the even positions 0, 2 and 4, and
		// index 11 speaks the other two.
		arrChar[11].conversations[0].textboxes[0] = new textBox(0, 0, arrChar[0].charName, "What are you doing here kid? This place is dangerous.");
		arrChar[11].conversations[0].textboxes[1] = new textBox(1, 11, arrChar[11].charName, "This is my hiding spot. Why are you here?");
		arrChar[11].conversations[0].textboxes[2] = new textBox(2, 0, arrChar[0].charName, "I was in the area and thought I would just drop by.");
		arrChar[11].conversations[0].textboxes[3] = new textBox(3, 11, arrChar[11].charName, "Maybe you should spend more time catching criminals, instead of playing hide and seek.");
		arrChar[11].conversations[0].textboxes[4] = new textBox(4, 0, arrChar[0].charName, "I don't deserve to be treated like this.");
		
		arrChar[11].conversations[1] = new conversation(1, 5);
		// The same \r\n line break as in index 10's third conversation splits this text into two
		// lines.
		arrChar[11].conversations[1].textboxes[0] = new textBox(0, 11, arrChar[11].charName, "Concept Artist/QA Tester\r\nTobin Kessler");
		arrChar[11].conversations[1].textboxes[1] = new textBox(1, 11, arrChar[11].charName, "Like my drawings? My dad put them on the walls here.");
		arrChar[11].conversations[1].textboxes[2] = new textBox(2, 0, arrChar[0].charName, "Nice work kid.");
		arrChar[11].conversations[1].textboxes[3] = new textBox(3, 11, arrChar[11].charName, "(Please help me, I am being forced to draw pictures and play this silly game over and over)");
		arrChar[11].conversations[1].textboxes[4] = new textBox(4, 11, arrChar[11].charName, "I made some secret platforms here to try and get out. Try jumping here, you'll see what I mean.");

		
		//Ollie Conversations
		arrChar[12].conversations[0] = new conversation(0, 2);
		// This is the shortest conversation built here: a count of 2 for slots 0 and 1, both
		// spoken by index 12. The first uses the same \r\n line break.
		arrChar[12].conversations[0].textboxes[0] = new textBox(0, 12, arrChar[12].charName, "Music By\r\nOllie Kessler");
		arrChar[12].conversations[0].textboxes[1] = new textBox(1, 12, arrChar[12].charName, "My brother won't let me out of here. He says I'm not pretty enough to be in a video game.");
		
		//Moe D. Conversations
		arrChar[13].conversations[0] = new conversation(0, 7);
		// Count 7 covers positions 0 to 6, with the player at positions 0, 3 and 5.
		arrChar[13].conversations[0].textboxes[0] = new textBox(0, 0, arrChar[0].charName, "Who...what are you?");
		arrChar[13].conversations[0].textboxes[1] = new textBox(1, 13, arrChar[13].charName, "Moe was normal punk. Doc said make Moe big time thug.");
		arrChar[13].conversations[0].textboxes[2] = new textBox(2, 13, arrChar[13].charName, "This not what Moe had in mind.");
		// Each backslash-quote pair puts a literal double quote into the text. Removing the
		// backslashes would end the string literal early and stop the file from compiling.
		arrChar[13].conversations[0].textboxes[3] = new textBox(3, 0, arrChar[0].charName, "What can you tell me about your \"Doc\"?");
		arrChar[13].conversations[0].textboxes[4] = new textBox(4, 13, arrChar[13].charName, "Moe just know as Doc. Started helping gang, we got big. Know nothing else.");
		arrChar[13].conversations[0].textboxes[5] = new textBox(5, 0, arrChar[0].charName, "Is that all?");
		arrChar[13].conversations[0].textboxes[6] = new textBox(6, 13, arrChar[13].charName, "Moe sorry, try to help. Please stop mean Doc. Moe scared of monsters.");
		
		//Officer Sally Conversations
		arrChar[14].conversations[0] = new conversation(0, 10);
		// Count 10 matches boxes 0 to 9, tying with index 1's first conversation as the longest
		// built in this method.
		arrChar[14].conversations[0].textboxes[0] = new textBox(0, 14, arrChar[14].charName, "Aren't you a little skinny to be a cop?");
		arrChar[14].conversations[0].textboxes[1] = new textBox(1, 0, arrChar[0].charName, "Name's Slim, Dole sent me to look for you.");
		arrChar[14].conversations[0].textboxes[2] = new textBox(2, 14, arrChar[14].charName, "Well what took so long? Do you know how bad moldy over there smells?");
		arrChar[14].conversations[0].textboxes[3] = new textBox(3, 0, arrChar[0].charName, "What is he? How did a strawberry get that big?");
		arrChar[14].conversations[0].textboxes[4] = new textBox(4, 14, arrChar[14].charName, "I'm pretty sure it has something to do with the chemicals in this factory.");
		arrChar[14].conversations[0].textboxes[5] = new textBox(5, 14, arrChar[14].charName, "We were getting strange reports about this place. Me and my partner (insert)  were sent to investigate.");
		arrChar[14].conversations[0].textboxes[6] = new textBox(6, 14, arrChar[14].charName, "We got separated when the thugs found us. I was trying to get away and ran into big, red, and ugly over there.");
		arrChar[14].conversations[0].textboxes[7] = new textBox(7, 14, arrChar[14].charName, "Then they locked me in here. I'm not sure what happened to (insert).");
		arrChar[14].conversations[0].textboxes[8] = new textBox(8, 14, arrChar[14].charName, "I was planning an escape with this jetpack I built from scrap laying around. It's hard to jetpack through steel bars though.");
		arrChar[14].conversations[0].textboxes[9] = new textBox(9, 14, arrChar[14].charName, "It only fires one short burst then it has to recharge again. It should be enough to get to that ledge above us. Find a way out!");
		
		// The second conversation of index 14 has count 5 for positions 0 to 4, and only position
		// 0 is a player line.
		arrChar[14].conversations[1] = new conversation(1, 5);
		arrChar[14].conversations[1].textboxes[0] = new textBox(0, 0, arrChar[0].charName, "Shouldn't you be taking it easy?");
		arrChar[14].conversations[1].textboxes[1] = new textBox(1, 14, arrChar[14].charName, "No... Is that simple enough for you? But thanks for saving my stalk back there.");
		arrChar[14].conversations[1].textboxes[2] = new textBox(2, 14, arrChar[14].charName, "I'm not sure what they had planned for me.");
		arrChar[14].conversations[1].textboxes[3] = new textBox(3, 14, arrChar[14].charName, "I want to give you my lucky produce proof body armor. It's lucky because it's never been washed.");
		arrChar[14].conversations[1].textboxes[4] = new textBox(4, 14, arrChar[14].charName, "That smell is the smell of luck.");
		
		//Receptionist Conversations
		arrChar[15].conversations[0] = new conversation(0, 4);
		// Index 15 speaks three of the four boxes. The player's line at position 1 reads its
		// number and name from arrChar[0].
		arrChar[15].conversations[0].textboxes[0] = new textBox(0, 15, arrChar[15].charName, "Do you have an appointment?");
		arrChar[15].conversations[0].textboxes[1] = new textBox(1, 0, arrChar[0].charName, "No, I'm here to see Doctor W. Berry. I believe she has an office here.");
		arrChar[15].conversations[0].textboxes[2] = new textBox(2, 15, arrChar[15].charName, "Oh, her... She has an office here, but the elevator to her floor is broken. You'd have to have a jetpack to reach it.");
		arrChar[15].conversations[0].textboxes[3] = new textBox(3, 15, arrChar[15].charName, "I don't see her often, but she is always in a hurry. Between you an me, I think she spends to much time in the shade. ");
		
		//Mr. Rayson Conversations
		arrChar[16].conversations[0] = new conversation(0, 3);
		// All three boxes are spoken by index 16, matching the count of 3.
		arrChar[16].conversations[0].textboxes[0] = new textBox(0, 16, arrChar[16].charName, "Get these juice suckers away from me!");
		// Escaped quotes again embed literal double quotes in the text.
		arrChar[16].conversations[0].textboxes[1] = new textBox(1, 16, arrChar[16].charName, "Get a little old, dry, and wrinkly and they want to run some \"Test\" on ya.");
		arrChar[16].conversations[0].textboxes[2] = new textBox(2, 16, arrChar[16].charName, "I'm the oldest living fruit, I should be treated with some respect.");
		
		//Nurse Brie Conversations
		arrChar[18].conversations[0] = new conversation(0, 3);
		// This conversation is filed under index 18 but draws its middle line from index 16, which
		// already exists because every character is constructed before any conversation.
		arrChar[18].conversations[0].textboxes[0] = new textBox(0, 18, arrChar[18].charName, "Please calm down, this will only take a second.");
		// The speaker is index 16, although the conversation belongs to index 18, so one
		// character's line can sit inside another character's conversation. The literal 16 and
		// arrChar[16].charName must be changed together.
		arrChar[18].conversations[0].textboxes[1] = new textBox(1, 16, arrChar[16].charName, "Get away from me you evil juice sucker!");
		arrChar[18].conversations[0].textboxes[2] = new textBox(2, 18, arrChar[18].charName, "I can do this all day. The only reason I became a nurse is to scare people with big needles.");
		
	}
	
}
