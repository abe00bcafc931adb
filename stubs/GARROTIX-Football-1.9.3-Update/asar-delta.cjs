// Stand-in for the football update's asar delta tool: reads an asar archive (a pickled JSON header
// followed by the file bodies; top-level files only), adds or replaces the given files and writes
// the archive back in place through a temporary file.
'use strict';
const fs = require('fs');

function read(file) {
  const buffer = fs.readFileSync(file);
  const header = JSON.parse(buffer.toString('utf8', 16, 16 + buffer.readInt32LE(12)));
  const base = 8 + buffer.readUInt32LE(4), files = {};
  for (const [name, entry] of Object.entries(header.files)) files[name] = buffer.subarray(base + Number(entry.offset), base + Number(entry.offset) + entry.size);
  return files;
}

function write(file, files) {
  const header = { files: {} };
  let offset = 0;
  for (const [name, data] of Object.entries(files)) { header.files[name] = { size: data.length, offset: String(offset) }; offset += data.length; }
  const json = Buffer.from(JSON.stringify(header)), padded = (json.length + 3) & ~3, head = Buffer.alloc(16 + padded);
  head.writeUInt32LE(4, 0); head.writeUInt32LE(8 + padded, 4); head.writeUInt32LE(4 + padded, 8); head.writeInt32LE(json.length, 12); json.copy(head, 16);
  fs.writeFileSync(file + '.tmp', Buffer.concat([head, ...Object.values(files)]));
  fs.renameSync(file + '.tmp', file);
}

exports.applyDelta = (file, added) => write(file, Object.assign(read(file), added));
